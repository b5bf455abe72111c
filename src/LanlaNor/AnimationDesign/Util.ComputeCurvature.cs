/*
 * Fits a short cubic curve through a mesh edge and the edges that continue it at each end, then
 * samples that curve only over the span of the given edge. ComputeCurvature first looks up the
 * continuing edge at each endpoint, falling back to an open-edge lookup. It then picks a layout of
 * two to four control vertices depending on which neighbours exist. Each layout builds a Curve,
 * sets up its segments and computes default tangents, and most layouts then overwrite the tangents
 * at the edge's ends with relaxed ones. The final loop maps each requested ratio to a position on
 * the segment that corresponds to the edge.
 */
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;
using System.Windows.Forms;
using Timer =System.Windows.Forms.Timer;
using System.Threading;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Returns one position per entry of positions, in the same order. Each entry is unboxed as
        /// a float ratio that scales the length of the edge's segment into the distance passed to
        /// that segment. edgeVertA and edgeVertB name the edge's two ends and decide which end each
        /// neighbour lookup starts from. An empty positions list yields an empty list, not null.
        /// </summary>
        public static ArrayList ComputeCurvature(Edge edge, Vertex edgeVertA, Vertex edgeVertB, ArrayList positions)
        {
            // Set to true here, so every three- and four-point layout below replaces the computed
            // tangents at the edge's ends with relaxed tangents.
            bool bPreserverEdgeCurvatureForAllEdges = true;
            Edge edgeA = null;
            Edge edgeC = null;
            Edge edgeD = null;
            Edge edgeB = null;
            // Extra vertices that can extend the curve past either end when no continuing edge is
            // found. The branches below choose their layout by whether these are set, and both
            // start as null.
            Vertex boundaryVertA = null;
            Vertex boundaryVertB = null;

            // edgeC is the edge being sampled, edgeA continues it past edgeVertA and edgeD
            // continues it past edgeVertB. The open-edge lookup is tried only when the
            // cross-opposite lookup returns null, so either may still be null afterwards, and that
            // selects one of the four branches below.
            edgeC = edge;
            edgeA = GetCrossOppositeEge(edgeC, edgeVertA);
            edgeD = GetCrossOppositeEge(edgeC, edgeVertB);
            if (edgeA == null)
                edgeA = GetHalfCrossOppositeEge_OpenedEdge(edgeC, edgeVertA);
            if (edgeD == null)
                edgeD = GetHalfCrossOppositeEge_OpenedEdge(edgeC, edgeVertB);

            Curve curve = null;
            // Index into curve.segments of the segment that spans edgeC. It is 1 when a control
            // point precedes edgeC's first end, and 0 when edgeC's first end is the curve's first
            // point.
            int iStartCurveSegInd = 0;

            Vertex[] convexVertexes;
            SlimDX.Vector3 posRelaxedTangent4;
            SlimDX.Vector3 negRelaxedTangent4;
            SlimDX.Vector3 posRelaxedTangent3;
            SlimDX.Vector3 negRelaxedTangent3;

            if (edgeA != null && edgeD != null)  //对边界边尝试 Curve拟合，改变局部曲率走向，将顶点拉回原来应当呈现的走向。
            {
                // Layout when both neighbours exist: [0] is edgeA's far end, [1] and [2] are
                // edgeC's ends, and [3] is edgeD's far end, giving three segments with edgeC in
                // the middle.
                convexVertexes = new Vertex[4];
                // edgeA shares a vertex with edgeC, so whichever end of edgeA is not an end of
                // edgeC becomes the outer control point.
                if (edgeA.GetVertA() != edgeC.GetVertA() && edgeA.GetVertA() != edgeC.GetVertB())
                    convexVertexes[0] = edgeA.GetVertA();
                else
                    convexVertexes[0] = edgeA.GetVertB();

                // The end of edgeC that touches edgeA comes second, so the point order runs on
                // from edgeA into edgeC.
                if (edgeC.GetVertA() == edgeA.GetVertA() || edgeC.GetVertA() == edgeA.GetVertB())
                    convexVertexes[1] = edgeC.GetVertA();
                else
                    convexVertexes[1] = edgeC.GetVertB();

                // edgeD's end shared with edgeC goes to [2] and its other end to [3], so the order
                // continues from edgeC out along edgeD.
                if (edgeD.GetVertA() == edgeC.GetVertA() || edgeD.GetVertA() == edgeC.GetVertB())
                {
                    convexVertexes[2] = edgeD.GetVertA();
                    convexVertexes[3] = edgeD.GetVertB();
                }
                else
                {
                    convexVertexes[2] = edgeD.GetVertB();
                    convexVertexes[3] = edgeD.GetVertA();
                }

                curve = new Curve();
                curve.points = new ArrayList();
                // Each control point copies the vertex position from that vertex's own component,
                // indexed by vertexIndexInArray.
                curve.points.Add(new CubicPoint(convexVertexes[0].component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX));
                curve.points.Add(new CubicPoint(convexVertexes[1].component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX));
                curve.points.Add(new CubicPoint(convexVertexes[2].component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX));
                curve.points.Add(new CubicPoint(convexVertexes[3].component.ar_VertexGeometryInfos[convexVertexes[3].vertexIndexInArray].vPos_XXX));
                // With four points the segments are 0: [0]-[1], 1: [1]-[2] and 2: [2]-[3], so
                // segment 1 is edgeC.
                iStartCurveSegInd = 1;
                // Segments must exist before tangents are computed from all points. The tangents
                // set below then overwrite the ones computed here at the two ends of edgeC.
                curve.SetupSegments(false);
                CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);

                if (bPreserverEdgeCurvatureForAllEdges)
                {
                    // These positions are read from the component of edge, using each control
                    // vertex's index into that array, whereas the control points above read each
                    // vertex's own component.
                    SlimDX.Vector3 posA = edge.component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX;
                    SlimDX.Vector3 posB = edge.component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX;
                    SlimDX.Vector3 posC = edge.component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX;
                    SlimDX.Vector3 posD = edge.component.ar_VertexGeometryInfos[convexVertexes[3].vertexIndexInArray].vPos_XXX;

                    negRelaxedTangent4 = SlimDX.Vector3.Zero;
                    posRelaxedTangent4 = SlimDX.Vector3.Zero;

                    // The first result is stored on points[1] unchanged, and the second is negated
                    // before it is stored on points[2].
                    ComputeLoopRelaxTangent_4(posA, posB, posC, posD,  out negRelaxedTangent4, out posRelaxedTangent4);

                    ((CubicPoint)curve.points[1]).Tangent = negRelaxedTangent4;
                    ((CubicPoint)curve.points[2]).Tangent = -posRelaxedTangent4;
                }
            }
            else if (edgeA != null && edgeD == null)  //在对边无法计算的情况下（比如被封闭）
            {
                // edgeD is missing. With a boundary vertex past the far end, the four-point layout
                // is used with boundaryVertB in place of edgeD's far end; otherwise edgeC ends the
                // curve.
                if (boundaryVertB != null)
                {
                    convexVertexes = new Vertex[4];
                    if (edgeA.GetVertA() != edgeC.GetVertA() && edgeA.GetVertA() != edgeC.GetVertB())
                        convexVertexes[0] = edgeA.GetVertA();
                    else
                        convexVertexes[0] = edgeA.GetVertB();

                    // Here edgeC supplies both [1] and [2]: first its end shared with edgeA, then
                    // its other end.
                    if (edgeC.GetVertA() == edgeA.GetVertA() || edgeC.GetVertA() == edgeA.GetVertB())
                    {
                        convexVertexes[1] = edgeC.GetVertA();
                        convexVertexes[2] = edgeC.GetVertB();
                    }
                    else
                    {
                        convexVertexes[1] = edgeC.GetVertB();
                        convexVertexes[2] = edgeC.GetVertA();
                    }
                    convexVertexes[3] = boundaryVertB;
                    curve = new Curve();
                    curve.points = new ArrayList();
                    curve.points.Add(new CubicPoint(convexVertexes[0].component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[1].component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[2].component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[3].component.ar_VertexGeometryInfos[convexVertexes[3].vertexIndexInArray].vPos_XXX));
                    iStartCurveSegInd = 1;
                    curve.SetupSegments(false);
                    CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);

                    if (bPreserverEdgeCurvatureForAllEdges)
                    {
                        SlimDX.Vector3 posA = edge.component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posB = edge.component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posC = edge.component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posD = edge.component.ar_VertexGeometryInfos[convexVertexes[3].vertexIndexInArray].vPos_XXX;

                        negRelaxedTangent4 = SlimDX.Vector3.Zero;
                        posRelaxedTangent4 = SlimDX.Vector3.Zero;

                        ComputeLoopRelaxTangent_4(posA, posB, posC, posD, out negRelaxedTangent4, out posRelaxedTangent4);

                        ((CubicPoint)curve.points[1]).Tangent = negRelaxedTangent4;
                        ((CubicPoint)curve.points[2]).Tangent = -posRelaxedTangent4;
                    }
                }
                else
                {
                    // Three-point layout: edgeA's far end, then edgeC's end shared with edgeA,
                    // then edgeC's open end, giving segments 0: [0]-[1] and 1: [1]-[2].
                    convexVertexes = new Vertex[3];
                    if (edgeA.GetVertA() != edgeC.GetVertA() && edgeA.GetVertA() != edgeC.GetVertB())
                        convexVertexes[0] = edgeA.GetVertA();
                    else
                        convexVertexes[0] = edgeA.GetVertB();

                    if (edgeC.GetVertA() == edgeA.GetVertA() || edgeC.GetVertA() == edgeA.GetVertB())
                    {
                        convexVertexes[1] = edgeC.GetVertA();
                        convexVertexes[2] = edgeC.GetVertB();
                    }
                    else
                    {
                        convexVertexes[1] = edgeC.GetVertB();
                        convexVertexes[2] = edgeC.GetVertA();
                    }

                    curve = new Curve();
                    curve.points = new ArrayList();
                    curve.points.Add(new CubicPoint(convexVertexes[0].component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[1].component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[2].component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX));
                    // Segment 1 runs from [1] to [2], which is edgeC.
                    iStartCurveSegInd = 1;
                    curve.SetupSegments(false);
                    CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);

                    if (bPreserverEdgeCurvatureForAllEdges)
                    {
                        posRelaxedTangent3 = SlimDX.Vector3.Zero;
                        negRelaxedTangent3 = SlimDX.Vector3.Zero;

                        // In the three-point layouts the positions come from each vertex's own
                        // component.
                        SlimDX.Vector3 posA = convexVertexes[0].component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posB = convexVertexes[1].component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posC = convexVertexes[2].component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX;

                        // Here the first output is stored on points[1] unchanged and the second is
                        // negated and stored on points[2]. The out arguments are in the opposite
                        // order from the four-point call.
                        ComputeLoopRelaxTangent_3(posA, posB, posC, out posRelaxedTangent3, out negRelaxedTangent3);

                        ((CubicPoint)curve.points[1]).Tangent = posRelaxedTangent3;
                        ((CubicPoint)curve.points[2]).Tangent = -negRelaxedTangent3;
                    }
                }
            }
            else if (edgeA == null && edgeD != null)
            {
                // Mirror of the previous branch: edgeA is missing, so the curve begins at edgeC's
                // start. With boundaryVertA the four-point layout is boundaryVertA, edgeVertA,
                // edgeD's shared end, edgeD's far end.
                if (boundaryVertA != null)
                {
                    convexVertexes = new Vertex[4];
                    convexVertexes[0] = boundaryVertA;
                    // [1] is taken directly from edgeVertA, the end whose neighbour lookup failed.
                    convexVertexes[1] = edgeVertA;
                    if (edgeD.GetVertA() == edgeC.GetVertA() || edgeD.GetVertA() == edgeC.GetVertB())
                    {
                        convexVertexes[2] = edgeD.GetVertA();
                        convexVertexes[3] = edgeD.GetVertB();
                    }
                    else
                    {
                        convexVertexes[2] = edgeD.GetVertB();
                        convexVertexes[3] = edgeD.GetVertA();
                    }

                    curve = new Curve();
                    curve.points = new ArrayList();
                    curve.points.Add(new CubicPoint(convexVertexes[0].component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[1].component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[2].component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[3].component.ar_VertexGeometryInfos[convexVertexes[3].vertexIndexInArray].vPos_XXX));
                    iStartCurveSegInd = 1;
                    curve.SetupSegments(false);
                    CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);

                    if (bPreserverEdgeCurvatureForAllEdges)
                    {
                        SlimDX.Vector3 posA = edge.component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posB = edge.component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posC = edge.component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posD = edge.component.ar_VertexGeometryInfos[convexVertexes[3].vertexIndexInArray].vPos_XXX;

                        negRelaxedTangent4 = SlimDX.Vector3.Zero;
                        posRelaxedTangent4 = SlimDX.Vector3.Zero;

                        ComputeLoopRelaxTangent_4(posA, posB, posC, posD, out negRelaxedTangent4, out posRelaxedTangent4);

                        ((CubicPoint)curve.points[1]).Tangent = negRelaxedTangent4;
                        ((CubicPoint)curve.points[2]).Tangent = -posRelaxedTangent4;
                    }
                }
                else
                {
                    // Three-point layout with edgeC first: [0] is edgeC's end not on edgeD, [1] is
                    // edgeD's end shared with edgeC, and [2] is edgeD's far end.
                    convexVertexes = new Vertex[3];
                    if (edgeC.GetVertA() != edgeD.GetVertA() && edgeC.GetVertA() != edgeD.GetVertB())
                        convexVertexes[0] = edgeC.GetVertA();
                    else
                        convexVertexes[0] = edgeC.GetVertB();

                    if (edgeD.GetVertA() == edgeC.GetVertA() || edgeD.GetVertA() == edgeC.GetVertB())
                    {
                        convexVertexes[1] = edgeD.GetVertA();
                        convexVertexes[2] = edgeD.GetVertB();
                    }
                    else
                    {
                        convexVertexes[1] = edgeD.GetVertB();
                        convexVertexes[2] = edgeD.GetVertA();
                    }

                    curve = new Curve();
                    curve.points = new ArrayList();
                    curve.points.Add(new CubicPoint(convexVertexes[0].component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[1].component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[2].component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX));
                    // Segment 0, from [0] to [1], is edgeC, because no control point precedes it.
                    iStartCurveSegInd = 0;
                    curve.SetupSegments(false);
                    CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);

                    if (bPreserverEdgeCurvatureForAllEdges)
                    {
                        posRelaxedTangent3 = SlimDX.Vector3.Zero;
                        negRelaxedTangent3 = SlimDX.Vector3.Zero;

                        // The points are passed in reverse order, [2], [1], [0].
                        // ComputeLoopRelaxTangent_3 therefore gets the same shape as in the
                        // edgeD-missing case: far neighbour first, shared end second, open end
                        // last.
                        SlimDX.Vector3 posA = convexVertexes[2].component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posB = convexVertexes[1].component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posC = convexVertexes[0].component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX;

                        // Because the order was reversed, the results land on mirrored points with
                        // the sign pattern swapped. The open end points[0] gets the second output
                        // unchanged, and the shared end points[1] gets the first output negated.
                        // For example, a first output of (1,0,0) is stored on points[1] as
                        // (-1,0,0).
                        ComputeLoopRelaxTangent_3(posA, posB, posC, out posRelaxedTangent3, out negRelaxedTangent3);

                        ((CubicPoint)curve.points[0]).Tangent = negRelaxedTangent3;
                        ((CubicPoint)curve.points[1]).Tangent = -posRelaxedTangent3;
                    }
                }
            }
            else if (edgeA == null && edgeD == null)
            {
                // Neither neighbour was found, so only boundary vertices can extend the curve. In
                // these layouts edgeVertA always leads: if edgeC's stored first vertex is
                // edgeVertA it comes first, otherwise edgeC's ends are swapped.
                if (boundaryVertA != null && boundaryVertB != null)
                {
                    convexVertexes = new Vertex[4];
                    convexVertexes[0] = boundaryVertA;
                    if (edgeC.GetVertA() == edgeVertA)
                    {
                        convexVertexes[1] = edgeC.GetVertA();
                        convexVertexes[2] = edgeC.GetVertB();
                    }
                    else
                    {
                        convexVertexes[1] = edgeC.GetVertB();
                        convexVertexes[2] = edgeC.GetVertA();
                    }

                    // boundaryVertB follows the edge's second end, so segment 1 is again edgeC.
                    convexVertexes[3] = boundaryVertB;


                    curve = new Curve();
                    curve.points = new ArrayList();
                    curve.points.Add(new CubicPoint(convexVertexes[0].component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[1].component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[2].component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[3].component.ar_VertexGeometryInfos[convexVertexes[3].vertexIndexInArray].vPos_XXX));
                    iStartCurveSegInd = 1;
                    curve.SetupSegments(false);
                    CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);

                    if (bPreserverEdgeCurvatureForAllEdges)
                    {
                        SlimDX.Vector3 posA = edge.component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posB = edge.component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posC = edge.component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posD = edge.component.ar_VertexGeometryInfos[convexVertexes[3].vertexIndexInArray].vPos_XXX;

                        negRelaxedTangent4 = SlimDX.Vector3.Zero;
                        posRelaxedTangent4 = SlimDX.Vector3.Zero;

                        ComputeLoopRelaxTangent_4(posA, posB, posC, posD, out negRelaxedTangent4, out posRelaxedTangent4);

                        ((CubicPoint)curve.points[1]).Tangent = negRelaxedTangent4;
                        ((CubicPoint)curve.points[2]).Tangent = -posRelaxedTangent4;
                    }
                }
                else if (boundaryVertA != null)
                {
                    // Only boundaryVertA is set, giving boundaryVertA, edgeVertA, then the other
                    // end. Segment 1 is edgeC, and the tangents follow the same forward rule as
                    // the edgeD-missing three-point case.
                    convexVertexes = new Vertex[3];
                    convexVertexes[0] = boundaryVertA;
                    if (edgeC.GetVertA() == edgeVertA)
                    {
                        convexVertexes[1] = edgeC.GetVertA();
                        convexVertexes[2] = edgeC.GetVertB();
                    }
                    else
                    {
                        convexVertexes[1] = edgeC.GetVertB();
                        convexVertexes[2] = edgeC.GetVertA();
                    }

                    curve = new Curve();
                    curve.points = new ArrayList();
                    curve.points.Add(new CubicPoint(convexVertexes[0].component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[1].component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[2].component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX));
                    iStartCurveSegInd = 1;
                    curve.SetupSegments(false);
                    CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);

                    if (bPreserverEdgeCurvatureForAllEdges)
                    {
                        posRelaxedTangent3 = SlimDX.Vector3.Zero;
                        negRelaxedTangent3 = SlimDX.Vector3.Zero;

                        SlimDX.Vector3 posA = convexVertexes[0].component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posB = convexVertexes[1].component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posC = convexVertexes[2].component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX;

                        ComputeLoopRelaxTangent_3(posA, posB, posC, out posRelaxedTangent3, out negRelaxedTangent3);

                        ((CubicPoint)curve.points[1]).Tangent = posRelaxedTangent3;
                        ((CubicPoint)curve.points[2]).Tangent = -negRelaxedTangent3;
                    }
                }
                else if (boundaryVertB != null)
                {
                    // Only boundaryVertB is set, giving edgeVertA, the other end, then
                    // boundaryVertB. Segment 0 is edgeC, and the tangents use the reversed order
                    // as in the edgeA-missing three-point case.
                    convexVertexes = new Vertex[3];
                    if (edgeC.GetVertA() == edgeVertA)
                    {
                        convexVertexes[0] = edgeC.GetVertA();
                        convexVertexes[1] = edgeC.GetVertB();
                    }
                    else
                    {
                        convexVertexes[0] = edgeC.GetVertB();
                        convexVertexes[1] = edgeC.GetVertA();
                    }

                    convexVertexes[2] = boundaryVertB;


                    curve = new Curve();
                    curve.points = new ArrayList();
                    curve.points.Add(new CubicPoint(convexVertexes[0].component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[1].component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[2].component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX));
                    iStartCurveSegInd = 0;
                    curve.SetupSegments(false);
                    CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);

                    if (bPreserverEdgeCurvatureForAllEdges)
                    {
                        posRelaxedTangent3 = SlimDX.Vector3.Zero;
                        negRelaxedTangent3 = SlimDX.Vector3.Zero;

                        SlimDX.Vector3 posA = convexVertexes[2].component.ar_VertexGeometryInfos[convexVertexes[2].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posB = convexVertexes[1].component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 posC = convexVertexes[0].component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX;

                        ComputeLoopRelaxTangent_3(posA, posB, posC, out posRelaxedTangent3, out negRelaxedTangent3);

                        ((CubicPoint)curve.points[0]).Tangent = negRelaxedTangent3;
                        ((CubicPoint)curve.points[1]).Tangent = -posRelaxedTangent3;
                    }
                }
                else
                {
                    // No neighbour and no boundary vertex: a two-point curve with edgeVertA first,
                    // giving one segment. iStartCurveSegInd keeps its initial 0, and the tangents
                    // are the ones computed from the two points alone, with no relaxed override.
                    convexVertexes = new Vertex[2];
                    if (edgeC.GetVertA() == edgeVertA)
                    {
                        convexVertexes[0] = edgeC.GetVertA();
                        convexVertexes[1] = edgeC.GetVertB();
                    }
                    else
                    {
                        convexVertexes[0] = edgeC.GetVertB();
                        convexVertexes[1] = edgeC.GetVertA();
                    }


                    curve = new Curve();
                    curve.points = new ArrayList();
                    curve.points.Add(new CubicPoint(convexVertexes[0].component.ar_VertexGeometryInfos[convexVertexes[0].vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(convexVertexes[1].component.ar_VertexGeometryInfos[convexVertexes[1].vertexIndexInArray].vPos_XXX));
                    // Segments and tangents are still set up so that segment 0 and its length
                    // exist for the sampling loop.
                    curve.SetupSegments(false);
                    CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
                }
            }

            ArrayList interpolatedPositions;

            // Only the segment at iStartCurveSegInd is sampled; the extra control points matter
            // only through the tangents set above.
            if (curve != null)
            {
                // Segment lengths must be computed before the loop, because each ratio is scaled
                // by them.
                curve.ComputeSegmentLength(false);
                interpolatedPositions = new ArrayList();
                // Each element is unboxed to float, so a boxed double or int in positions throws
                // InvalidCastException here.
                foreach (float ratio in positions)
                {
                    // The same segment is fetched for every ratio, since iStartCurveSegInd does
                    // not change inside the loop.
                    CubicCurveSegment seg = (CubicCurveSegment)curve.segments[iStartCurveSegInd];
                    SlimDX.Vector3 pos = SlimDX.Vector3.Zero;
                    SlimDX.Vector3 tangent = SlimDX.Vector3.Zero;
                    SlimDX.Vector3 roll = SlimDX.Vector3.Zero;

                    // segLengths is read as a running total: segment i's own length is
                    // segLengths[i] minus segLengths[i-1], and segment 0's is segLengths[0]. For
                    // example, with segLengths {2, 5, 7} and iStartCurveSegInd 1, a ratio of 0.5
                    // passes 0.5 * (5 - 2) = 1.5 to GetPoint.
                    if (iStartCurveSegInd == 0)
                        seg.GetPoint(ratio * curve.segLengths[iStartCurveSegInd], out pos, out tangent, out roll);
                    else
                        seg.GetPoint(ratio * (curve.segLengths[iStartCurveSegInd] - curve.segLengths[iStartCurveSegInd - 1]), out pos, out tangent, out roll);

                    // Only the position is kept; the tangent and roll outputs of GetPoint are
                    // discarded.
                    interpolatedPositions.Add(pos);
                }
                // The list holds SlimDX.Vector3 values, one per input ratio, in input order.
                return interpolatedPositions;
            }

            return null;
        }
    }
}
