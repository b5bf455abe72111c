/*
 * Computes, for a chamfer, the direction in which a vertex inserted into a polygon at the corner
 * between two edges should move. Both edges' directions away from their shared vertex are
 * flattened into the polygon's plane, normalized, scaled by 1/sin of the angle between them
 * (capped at 100), and summed. When the edges are nearly parallel or nearly opposite, the
 * polygon's averaged inward direction is used instead and isNormalPolyInserPt is false. The
 * shorter overloads feed the thirteen-parameter version with a null vertex and a zero reference
 * direction. GetFaceNormal and GetEdgeInwardDir supply a per-edge triangle normal and an in-plane
 * direction from an edge toward its face. ComputMaxMoveAmount measures an edge's length, halved
 * when another selected edge at the far end borders the same face.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;
namespace LanlaNor.AnimationDesign
{
    public partial class ChamferEdgeOp : BaseExtrudeOp
    {
        //用于当倒角的edge存在shared Edge时，计算其moveAmount
        private static float ComputMaxMoveAmount(Vertex vert, Edge edge)
        {
            // Takes the endpoint of edge that is not vert. If vert is endpoint B, GetVertB returns
            // vert itself, so the check below switches to endpoint A. The starting value is the
            // full edge length.
            BaseVertex nbV = BaseEdge.GetVertB(edge);//对一个edge来说，必有一个vert，另一端挨着它的也必有一个vert
            if (nbV == vert)
                nbV = BaseEdge.GetVertA(edge);
            //这意味着由edge形成的面已经被拉开了，其他面被拉开的移动距离与该面不一样，有可能更大，有可能更小
            //实质上，当与它关联的两个面，其中一个为triangle时，移动量是另一个的一半
            float moveMax = (GetVertexPosition(nbV) - GetVertexPosition(vert)).Length();

            // The edge's two faces; either can be null on a border edge. The test below checks
            // each neighbour's face for null before comparing, so a null face never matches
            // another null face.
            BasePolygon polyA = BaseEdge.GetPolyA(edge);
            BasePolygon polyB = BaseEdge.GetPolyB(edge);
            // Scans every edge that meets at the far endpoint. One selected neighbour bordering
            // polyA or polyB is enough to halve the value, and break keeps it from halving twice.
            // Example: for an edge of length 4 with a second selected edge at nbV on the same face
            // the result is 2; with no such edge it is 4.
            foreach (BaseEdge e in BaseVertex.GetEdgeArray(nbV))
            {
                if (e.selected && e != edge)
                {
                    if (BaseEdge.GetPolyA(e) != null && (BaseEdge.GetPolyA(e) == polyA || BaseEdge.GetPolyA(e) == polyB) ||
                        BaseEdge.GetPolyB(e) != null && (BaseEdge.GetPolyB(e) == polyA || BaseEdge.GetPolyB(e) == polyB))//与该面共享的edge存在，那么该倒角面形成的平面不能无限拉开，要受shared edge的牵引
                    {
                        moveMax *= 0.5f;//面拉开被shared edge限制
                        break;
                    }
                }
            }
            return moveMax;
        }
        //在edgeA和EdgeB不平行时，既可以轻易找到poly；也可以直接传入poly,所以，找poly的语句可以不再此方法中
        private static void ComputePolygonInsertVertMoveValue(Edge edgeA, Edge edgeB,
            Polygon poly, out Vector3 vMoveDir, out Vector3 moveDirA, out Vector3 moveDirB)
        {
            // This three-output form goes through the eleven-parameter overload with both edge
            // weights set to 1 and reversal off. It discards the move limit and the
            // isNormalPolyInserPt flag, so only the three direction vectors reach the caller.
            float moveMaxTemp;
            bool isNormalPolyInserPtTemp;
            ComputePolygonInsertVertMoveValue(edgeA, edgeB, 1.0f, 1.0f, poly, false, out vMoveDir, out moveDirA, out moveDirB,out moveMaxTemp, out isNormalPolyInserPtTemp);
        }
        /// <summary>
        /// This variant needs both edges to be real edges. When poly is null it takes edgeA's polyA
        /// if edgeB shares it, and otherwise edgeA's polyB. Unlike the thirteen-parameter overload,
        /// it has no flatten-direction step and no early return for an edge without a component.
        /// </summary>
        private static void ComputePolygonInsertVertMoveValue_2(Edge edgeA, Edge edgeB,
            float edgeWeightA, float edgeWeightB,
            Polygon poly,
            bool canReverseDirection,
            out Vector3 vMoveDir, out Vector3 moveDirA, out Vector3 moveDirB,
            out float moveMax, out bool isNormalPolyInserPt)
        {
            //如果出入的edge不平行,并且顶部不是三角形，（只有上述两者不满足时，polyInserPt才不会重合）
            //option 1:计算公共顶点上的平均法向量
            //option 2:因为歪trim，可以不要求法向量和倒角角度中分线垂直
            //option 3:计算平均法向量与中分线的角平分线
            //说明：option2,md选择option 1
            if (poly == null)
                poly = BaseEdge.GetPolyA(edgeA) != null && (BaseEdge.GetPolyA(edgeA) == BaseEdge.GetPolyA(edgeB) ||
                    BaseEdge.GetPolyA(edgeA) == BaseEdge.GetPolyB(edgeB)) ? (Polygon)BaseEdge.GetPolyA(edgeA) : (Polygon)BaseEdge.GetPolyB(edgeA);

            Vector3 avgFaceNormal = BasePolygon.GetAverageNormal(poly);
            // The shared corner is edgeA's vertA if that vertex is either end of edgeB, and
            // otherwise edgeA's vertB. vA and vB are then the far ends of the two edges.
            Vertex commonVert = BaseEdge.GetVertA(edgeA) == BaseEdge.GetVertA(edgeB) ||
                BaseEdge.GetVertA(edgeA) == BaseEdge.GetVertB(edgeB) ? (Vertex)BaseEdge.GetVertA(edgeA) : (Vertex)BaseEdge.GetVertB(edgeA);

            Vertex vA = BaseEdge.GetVertA(edgeA) != commonVert ? (Vertex)BaseEdge.GetVertA(edgeA) : (Vertex)BaseEdge.GetVertB(edgeA);
            Vertex vB = BaseEdge.GetVertA(edgeB) != commonVert ? (Vertex)BaseEdge.GetVertA(edgeB) : (Vertex)BaseEdge.GetVertB(edgeB);
            moveDirA = GetVertexPosition(vA) - GetVertexPosition(commonVert);
            moveDirB = GetVertexPosition(vB) - GetVertexPosition(commonVert);
            // Subtracting each edge vector's part along the average normal flattens both vectors
            // into the polygon's plane. The angle measured next is therefore the in-plane corner
            // angle, even when the polygon bends.
            moveDirA = moveDirA - Vector3.Dot(avgFaceNormal, moveDirA) * avgFaceNormal;
            moveDirB = moveDirB - Vector3.Dot(avgFaceNormal, moveDirB) * avgFaceNormal;

            moveDirA = My3DUtil.NormalizeVector3(moveDirA);
            moveDirB = My3DUtil.NormalizeVector3(moveDirB);

            float angleBetweenAB = My3DUtil.GetAngleBetweenTwoVectors(moveDirA, moveDirB);//angle between AB

            // halfReverseAngle holds π minus the full angle θ. Because 1/tan(π−θ) = −1/tan θ, the
            // scale used below is 1/tan(θ/2) − 1/tan θ, which equals 1/sin θ. For example, θ = 60°
            // gives 1.732 − 0.577 = 1.155, θ = 90° gives 1 + ~0 = 1, and θ = 30° gives 2.
            float halfAngle = 0.5f * angleBetweenAB;
            float halfReverseAngle = (float)System.Math.PI - angleBetweenAB;

            Vector3 centerPolyPos = Vector3.Zero;
            BaseVertex[] commonVerts = BasePolygon.GetVertexArray(poly);

            foreach (Vertex v in commonVerts)
                centerPolyPos += GetVertexPosition(v);

            centerPolyPos *= (float)1 / commonVerts.Length;

            // The average of the two edges' inward directions is the move direction for a
            // degenerate corner. It is also the reference used for flipping when the polygon is
            // folded.
            Vector3 inWardDirA = BasePolygon.GetEdgeInwardDir(poly, edgeA);
            Vector3 inWardDirB = BasePolygon.GetEdgeInwardDir(poly, edgeB);
            Vector3 avgInWardDir = My3DUtil.NormalizeVector3(inWardDirA + inWardDirB);
            
            vMoveDir = moveDirA + moveDirB;
            vMoveDir.Normalize();
            // moveMax stays float.MaxValue on every path through this method.
            moveMax = float.MaxValue;
            // A corner counts as regular only when its angle is more than ten snap ranges away
            // from both 0 and π. Near those angles the 1/sin θ scale grows without bound, and the
            // sum of two nearly opposite directions has almost no length.
            if (angleBetweenAB > 10.0f * Util.snapRangeAngle && Math.Abs(Math.PI - angleBetweenAB) > 10.0f * Util.snapRangeAngle)
            {
                isNormalPolyInserPt = true;
                // Each unit direction is scaled to length 1/sin θ, capped at 100 (reached when sin
                // θ drops below 0.01). Their sum is the in-plane point at perpendicular distance
                // one from both edge lines. For θ = 90°, (1,0,0) + (0,1,0) lies one unit from each
                // axis. vMoveDir is left unnormalized at that length.
                moveDirA = moveDirA * Math.Min(100f, 1f / (float)Math.Tan(halfAngle) + 1f / (float)Math.Tan(halfReverseAngle));
                moveDirB = moveDirB * Math.Min(100f, 1f / (float)Math.Tan(halfAngle) + 1f / (float)Math.Tan(halfReverseAngle));

                vMoveDir = moveDirA + moveDirB;
                //判断当前的polyInsertPoint点相对桥边的polyInsertPoint有没有反向，如果反向了，那么就反向表示拉出的那个顶点的位置以便适应

                if (canReverseDirection)
                {
                    // moveDirA, moveDirB and vMoveDir are always negated together, so the two edge
                    // offsets keep adding up to the move.
                    Vector3 avgNormal = avgFaceNormal;
                    Vector3 faceNormalA = BasePolygon.GetFaceNormal(poly, edgeA);
                    Vector3 faceNormalB = BasePolygon.GetFaceNormal(poly, edgeB);

                    // If the triangle normal on either edge points against the average normal, the
                    // polygon is folded at this corner and the in-plane sum may point out of the
                    // face. vMoveDir is then compared with the averaged inward direction and
                    // flipped if it points away.
                    if (Vector3.Dot(avgNormal, faceNormalA) < 0 || Vector3.Dot(avgNormal, faceNormalB) < 0)//两条connection edge所在面的法向量与中心面的法向量呈180度的时候，说明中心面是被拉长的(形象说就是另外两个不移动的那个外点跑了)
                    {
                        if (Vector3.Dot(vMoveDir, avgInWardDir) < 0)//如果此时，所得的移动方向与poly的移动方向相反，那么,可以取反
                        {
                            moveDirA = -moveDirA;
                            moveDirB = -moveDirB;
                            vMoveDir = -vMoveDir;
                        }
                    }
                    else
                    {
                        // In the unfolded case, each edge's midpoint-to-face-center vector has its
                        // part along the edge removed and is then normalized, giving a direction
                        // across the face from that edge. If vMoveDir points against the sum of
                        // the two, all three vectors are flipped.
                        Vector3 avgCenterPosA = BasePolygon.GetFaceCenter(poly, edgeA);
                        Vector3 avgCenterPosB = BasePolygon.GetFaceCenter(poly, edgeB);
                        Vector3 CenterMoveA = avgCenterPosA - 0.5f * (GetVertexPosition(commonVert) + GetVertexPosition(vA));
                        Vector3 CenterMoveB = avgCenterPosB - 0.5f * (GetVertexPosition(commonVert) + GetVertexPosition(vB));
                        Vector3 perpDirA = My3DUtil.NormalizeVector3(GetVertexPosition(vA) - GetVertexPosition(commonVert));
                        Vector3 perpDirB = My3DUtil.NormalizeVector3(GetVertexPosition(vB) - GetVertexPosition(commonVert));
                        CenterMoveA = My3DUtil.NormalizeVector3(CenterMoveA - Vector3.Dot(CenterMoveA, perpDirA) * perpDirA);
                        CenterMoveB = My3DUtil.NormalizeVector3(CenterMoveB - Vector3.Dot(CenterMoveB, perpDirB) * perpDirB);
                        if (Vector3.Dot(vMoveDir, CenterMoveA + CenterMoveB) < 0)
                        {
                            //把vMoveDir,moveDirA,moveDirB都反向
                            moveDirA = -moveDirA;
                            moveDirB = -moveDirB;
                            vMoveDir = -vMoveDir;
                        }
                    }
                }
                float moveMaxA = ComputMaxMoveAmount(commonVert, edgeA);
                float moveMaxB = ComputMaxMoveAmount(commonVert, edgeB);
            }
            else
            {
                // For a degenerate corner, moveDirA and moveDirB stay unit length and unscaled,
                // and the move follows the averaged inward direction.
                isNormalPolyInserPt = false;
                vMoveDir = avgInWardDir;
            }

            // Any infinite or NaN component, such as one produced by normalizing a zero-length
            // vector, turns the whole move into the zero vector.
            if (float.IsInfinity(vMoveDir.X) || float.IsNaN(vMoveDir.X) || float.IsInfinity(vMoveDir.Y) || float.IsNaN(vMoveDir.Y) || float.IsInfinity(vMoveDir.Z) || float.IsNaN(vMoveDir.Z))
            {
                vMoveDir = Vector3.Zero;
            } 
        }

        /// <summary>
        /// Forwards to the full overload with no input vertex and a zero reference direction. As a
        /// precondition, edgeB must have a component, because in the other branch the corner would
        /// be taken from the null vertex.
        /// </summary>
        private static void ComputePolygonInsertVertMoveValue(Edge edgeA, Edge edgeB, float edgeWeightA, float edgeWeightB,
            Polygon poly, bool canReverseDirection,
            out Vector3 vMoveDir, out Vector3 moveDirA, out Vector3 moveDirB,
            out float moveMax, out bool isNormalPolyInserPt)
        {
            ComputePolygonInsertVertMoveValue(null,edgeA, edgeB, Vector3.Zero,
             edgeWeightA,  edgeWeightB,
            poly, canReverseDirection, 
            out vMoveDir, out moveDirA, out moveDirB, 
            out  moveMax, out  isNormalPolyInserPt);
        }
        /// <summary>
        /// edgeB may have a null component. In that case vertIn supplies the corner, refDirB
        /// supplies the second direction, and the method returns right after building the unscaled
        /// sum of the two directions.
        /// </summary>
        private static void ComputePolygonInsertVertMoveValue(Vertex vertIn, Edge edgeA, Edge edgeB, Vector3 refDirB, float edgeWeightA, float edgeWeightB,
            Polygon poly, bool canReverseDirection,
            out Vector3 vMoveDir, out Vector3 moveDirA, out Vector3 moveDirB,
            out float moveMax, out bool isNormalPolyInserPt)
        {
            // Looks for a polygon bordered by both edges, trying edgeA's polyA and then its polyB.
            // If neither matches, poly stays null: the average normal is zero so nothing is
            // flattened, avgInWardDir stays zero, and the reversal step is skipped.
            if (poly == null)
            {
                BasePolygon polyA1 = BaseEdge.GetPolyA(edgeA);
                BasePolygon polyA2 = BaseEdge.GetPolyB(edgeA);
                BasePolygon polyB1 = BaseEdge.GetPolyA(edgeB);
                BasePolygon polyB2 = BaseEdge.GetPolyB(edgeB);
                if (polyA1 != null && (polyA1 == polyB1 || polyA1 == polyB2))
                {
                    poly = (Polygon)polyA1;
                }
                else if (polyA2 != null && (polyA2 == polyB1 || polyA2 == polyB2))
                {
                    poly = (Polygon)polyA2;
                }
            }
            Vector3 avgFaceNormal = poly != null ? BasePolygon.GetAverageNormal(poly) : Vector3.Zero;
            Vertex commonVert = null;
            // With a component-less edgeB, the endpoints of edgeB cannot identify the corner, so
            // vertIn does.
            if (edgeB.component == null)
            {
                commonVert = vertIn;
            }
            else
            {
                commonVert = BaseEdge.GetVertA(edgeA) == BaseEdge.GetVertA(edgeB) ||
                BaseEdge.GetVertA(edgeA) == BaseEdge.GetVertB(edgeB) ? (Vertex)BaseEdge.GetVertA(edgeA) : (Vertex)BaseEdge.GetVertB(edgeA);
            }
            Vertex vA = BaseEdge.GetVertA(edgeA) != commonVert ? (Vertex)BaseEdge.GetVertA(edgeA) : (Vertex)BaseEdge.GetVertB(edgeA);
            moveDirA = GetVertexPosition(vA) - GetVertexPosition(commonVert);

            Vertex vB= null;
            if (edgeB.component == null)
            {
                moveDirB = refDirB;
            }
            else
            {
                vB = BaseEdge.GetVertA(edgeB) != commonVert ? (Vertex)BaseEdge.GetVertA(edgeB) : (Vertex)BaseEdge.GetVertB(edgeB);
                moveDirB = GetVertexPosition(vB) - GetVertexPosition(commonVert);
            }
            moveDirA = moveDirA - Vector3.Dot(avgFaceNormal, moveDirA) * avgFaceNormal;
            moveDirB = moveDirB - Vector3.Dot(avgFaceNormal, moveDirB) * avgFaceNormal;
            //for slottedRamp
            ReferenceVector3 flattenReverseDir = ChamferUnit.GetFlattenDir_Local(commonVert.component, commonVert);
            // When ChamferUnit returns a flatten direction for this corner, each edge vector also
            // loses its part along that direction's v, which constrains the corner plane further.
            // A null result leaves the vectors as they are.
            if (flattenReverseDir != null)
            {
                moveDirA = moveDirA - Vector3.Dot(moveDirA, flattenReverseDir.v) * flattenReverseDir.v;
                moveDirB = moveDirB - Vector3.Dot(moveDirB, flattenReverseDir.v) * flattenReverseDir.v;
            }

            moveDirA = My3DUtil.NormalizeVector3(moveDirA);
            moveDirB = My3DUtil.NormalizeVector3(moveDirB);

            float angleBetweenAB = My3DUtil.GetAngleBetweenTwoVectors(moveDirA, moveDirB);//angle between AB

            float halfAngle = 0.5f * angleBetweenAB;
            // As in the _2 variant, the scale below works out to 1/sin θ, because halfReverseAngle
            // is π − θ.
            float halfReverseAngle = (float)System.Math.PI - angleBetweenAB;

            // For a component-less edgeB, this sum of two unit vectors is returned unnormalized
            // and unscaled. Two perpendicular directions, for instance, give length √2, with no
            // move limit.
            vMoveDir = moveDirA + moveDirB;
            if(edgeB.component == null)
            {
                moveMax = float.MaxValue;
                isNormalPolyInserPt = true;
                return;
            }
            // This direction stays zero when no shared polygon was found.
            Vector3 avgInWardDir = Vector3.Zero;
            if(poly != null)
            {
                Vector3 inWardDirA = BasePolygon.GetEdgeInwardDir(poly, edgeA);
                Vector3 inWardDirB = BasePolygon.GetEdgeInwardDir(poly, edgeB);
                avgInWardDir = My3DUtil.NormalizeVector3(inWardDirA + inWardDirB);
            }
            
            vMoveDir.Normalize();
            moveMax = float.MaxValue;
            // The regular-corner test and the capped 1/sin θ scaling are the same as in the _2
            // variant.
            if (angleBetweenAB > 10.0f * Util.snapRangeAngle && Math.Abs(Math.PI - angleBetweenAB) > 10.0f * Util.snapRangeAngle)
            {
                isNormalPolyInserPt = true;
                moveDirA = moveDirA * Math.Min(100f, 1f / (float)Math.Tan(halfAngle) + 1f / (float)Math.Tan(halfReverseAngle));
                moveDirB = moveDirB * Math.Min(100f, 1f / (float)Math.Tan(halfAngle) + 1f / (float)Math.Tan(halfReverseAngle));

                vMoveDir = moveDirA + moveDirB;
                //判断当前的polyInsertPoint点相对桥边的polyInsertPoint有没有反向，如果反向了，那么就反向表示拉出的那个顶点的位置以便适应

                if (canReverseDirection && poly != null)
                {
                    Vector3 avgNormal = avgFaceNormal;
                    Vector3 faceNormalA = BasePolygon.GetFaceNormal(poly, edgeA);
                    Vector3 faceNormalB = BasePolygon.GetFaceNormal(poly, edgeB);

                    if (Vector3.Dot(avgNormal, faceNormalA) < 0 || Vector3.Dot(avgNormal, faceNormalB) < 0)
                    {
                        if (Vector3.Dot(vMoveDir, avgInWardDir) < 0)
                        {
                            moveDirA = -moveDirA;
                            moveDirB = -moveDirB;
                            vMoveDir = -vMoveDir;
                        }
                    }
                    else
                    {
                        Vector3 avgCenterPosA = BasePolygon.GetFaceCenter(poly, edgeA);
                        Vector3 avgCenterPosB = BasePolygon.GetFaceCenter(poly, edgeB);
                        Vector3 CenterMoveA = avgCenterPosA - 0.5f * (GetVertexPosition(commonVert) + GetVertexPosition(vA));
                        // vB is non-null here, because the component-less case has already
                        // returned.
                        Vector3 CenterMoveB = avgCenterPosB - 0.5f * (GetVertexPosition(commonVert) + GetVertexPosition(vB));
                        Vector3 perpDirA = My3DUtil.NormalizeVector3(GetVertexPosition(vA) - GetVertexPosition(commonVert));
                        Vector3 perpDirB = My3DUtil.NormalizeVector3(GetVertexPosition(vB) - GetVertexPosition(commonVert));
                        CenterMoveA = My3DUtil.NormalizeVector3(CenterMoveA - Vector3.Dot(CenterMoveA, perpDirA) * perpDirA);
                        CenterMoveB = My3DUtil.NormalizeVector3(CenterMoveB - Vector3.Dot(CenterMoveB, perpDirB) * perpDirB);
                        if (Vector3.Dot(vMoveDir, CenterMoveA + CenterMoveB) < 0)
                        {
                            moveDirA = -moveDirA;
                            moveDirB = -moveDirB;
                            vMoveDir = -vMoveDir;
                        }
                    }
                }
            }
            else
            {
                // When there is no polygon, avgInWardDir is zero, so a degenerate corner yields a
                // zero move.
                isNormalPolyInserPt = false;
                vMoveDir = avgInWardDir;
            }

            // The same non-finite guard as the variants: any infinite or NaN component zeroes
            // vMoveDir.
            if (float.IsInfinity(vMoveDir.X) || float.IsNaN(vMoveDir.X) || float.IsInfinity(vMoveDir.Y) || float.IsNaN(vMoveDir.Y) || float.IsInfinity(vMoveDir.Z) || float.IsNaN(vMoveDir.Z))
            {
                vMoveDir = Vector3.Zero;
            }
        }

        /// <summary>
        /// 1.根据p的avgNormal和e的方向定出面的inWard方向
        /// </summary>
        /// <param name="p"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public static Vector3 GetEdgeInwardDir(BasePolygon p, BaseEdge e)
        {
            // Builds a direction in the face that is perpendicular to e. The triangle normal from
            // GetFaceNormal, crossed with the edge vector (vertA minus vertB, read from the
            // component's vertex geometry by each vertex's index), is perpendicular to both.
            // Normalizing at the end removes the area-dependent length of that normal.
            Vector3 faceCenter = BasePolygon.GetFaceCenter(p, e);
            Vector3 edgeCenter = BaseEdge.GetEdgeCenter(e);
            Vector3 faceNormal = GetFaceNormal(p, e);
            Vector3 edgeDir = e.component.ar_VertexGeometryInfos[BaseEdge.GetVertA(e).vertexIndexInArray].vPos_XXX - e.component.ar_VertexGeometryInfos[BaseEdge.GetVertB(e).vertexIndexInArray].vPos_XXX;
            Vector3 edgeCenterFaceLineDir = Vector3.Cross(faceNormal, edgeDir);
            // Chooses the sign so the direction points from the edge midpoint toward the face
            // center. Example: A at the origin, B at (1,0,0) and normal (0,0,1) give a cross
            // product of (0,−1,0). With the face center at (0.5,1,0), the dot product with (0,1,0)
            // is −1, so the direction is flipped to (0,1,0).
            if(Vector3.Dot(edgeCenterFaceLineDir, faceCenter - edgeCenter) < 0)
            {
                edgeCenterFaceLineDir = -edgeCenterFaceLineDir;
            }
            Component component = (Component)e.component;

            // Appends the edge midpoint, transformed to world space by the component frame's
            // combined matrix, to ModelDesigner.testPtsBold twice. This does not affect the
            // returned direction.
            ModelDesigner.testPtsBold.Add(Vector3.TransformCoordinate(edgeCenter, component.frame.CombinedTransformationMatrix));
            ModelDesigner.testPtsBold.Add(Vector3.TransformCoordinate(edgeCenter, component.frame.CombinedTransformationMatrix));
            return My3DUtil.NormalizeVector3(edgeCenterFaceLineDir);
        }
        //如果p是quad,那么有3中可能性，a->b,b->c,c->d,d->a。
        public static Vector3 GetFaceNormal(BasePolygon p, BaseEdge e)
        {
            // Finds one triangle of p that contains e and returns its cross-product normal. If no
            // such triangle is found, it falls back to the polygon's average normal.
            BaseVertex[] triVerts = null;
            BaseVertex[] pVerts = BasePolygon.GetVertexArray(p);
            BaseEdge[] pEdges = BasePolygon.GetEdgeArray(p);
            // A stored triangulation has triFaces holding indices into the polygon's vertex array.
            // The first triangle that contains both of e's endpoints is used.
            if (p.component.ar_PolyVertexInfos[p.polyIndexInArray].triFaces != null)
            {
                BaseVertex vA = BaseEdge.GetVertA(e);
                BaseVertex vB = BaseEdge.GetVertB(e);
                for (int i = 0; i < p.component.ar_PolyVertexInfos[p.polyIndexInArray].triFaces.Length; ++i)
                {
                    BaseVertex v0 = pVerts[p.component.ar_PolyVertexInfos[p.polyIndexInArray].triFaces[i].pt0];
                    BaseVertex v1 = pVerts[p.component.ar_PolyVertexInfos[p.polyIndexInArray].triFaces[i].pt1];
                    BaseVertex v2 = pVerts[p.component.ar_PolyVertexInfos[p.polyIndexInArray].triFaces[i].pt2];
                    if (vA == v0 || vA == v1 || vA == v2)
                    {
                        if (vB == v0 || vB == v1 || vB == v2)
                        {
                            triVerts = new BaseVertex[3];
                            triVerts[0] = v0;
                            triVerts[1] = v1;
                            triVerts[2] = v2;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Without stored triangles, the polygon is treated as a fan from vertex 0 after
                // its vertices and edges are rotated by vertexOffset. With four vertices and an
                // offset of 1, entry i takes index (1+i)%4, giving the order v1, v2, v3, v0.
                if (p.component.ar_PolyVertexInfos[p.polyIndexInArray].vertexOffset != 0)
                {
                    int vertexOffset = p.component.ar_PolyVertexInfos[p.polyIndexInArray].vertexOffset;
                    BaseVertex[] pVertsCopy = new BaseVertex[pVerts.Length];
                    BaseEdge[] pEdgesCopy = new BaseEdge[pEdges.Length];
                    for (int i = 0; i < pVerts.Length; ++i)
                    {
                        pVertsCopy[i] = pVerts[(vertexOffset + i) % pVerts.Length];
                        pEdgesCopy[i] = pEdges[(vertexOffset + i) % pEdges.Length];

                    }
                    pVerts = pVertsCopy;
                    pEdges = pEdgesCopy;
                }

                // The edge at position i selects the fan triangle (v0, vi, vi+1), except that the
                // first and last positions are pinned to (v0, v1, v2) and (v0, v(n−2), v(n−1)).
                // For a quad, positions 0 and 1 both use (v0, v1, v2), and positions 2 and 3 both
                // use (v0, v2, v3).
                for (int i = 0; i < pEdges.Length; ++i)
                {
                    if (pEdges[i] == e)
                    {
                        triVerts = new BaseVertex[3];
                        if (i == 0)
                        {
                            triVerts[0] = pVerts[0];
                            triVerts[1] = pVerts[1];
                            triVerts[2] = pVerts[2];
                            break;
                        }
                        else if (i == pEdges.Length - 1)
                        {
                            triVerts[0] = pVerts[0];
                            triVerts[1] = pVerts[pEdges.Length - 2];
                            triVerts[2] = pVerts[pEdges.Length - 1];
                            break;
                        }
                        else
                        {
                            triVerts[0] = pVerts[0];
                            triVerts[1] = pVerts[i];
                            triVerts[2] = pVerts[i + 1];
                            break;
                        }
                    }
                }
            }
            // The normal is (p2 − p0) × (p2 − p1), left unnormalized, so its length is twice the
            // triangle's area. The average normal is returned instead when e is not among p's
            // edges or no stored triangle holds both endpoints.
            if (triVerts != null)
            {
                Component c = (Component)e.component;
                return Vector3.Cross(p.component.ar_VertexGeometryInfos[triVerts[2].vertexIndexInArray].vPos_XXX - p.component.ar_VertexGeometryInfos[triVerts[0].vertexIndexInArray].vPos_XXX,
                p.component.ar_VertexGeometryInfos[triVerts[2].vertexIndexInArray].vPos_XXX - p.component.ar_VertexGeometryInfos[triVerts[1].vertexIndexInArray].vPos_XXX);
            }
            else
            {
                return BasePolygon.GetAverageNormal(p);
            }
        }
        /// <summary>
        /// Performs the same computation as ComputePolygonInsertVertMoveValue_2, step for step,
        /// with two additions. It appends the world positions of vA, the corner, vB and the corner
        /// again to ModelDesigner.testLinePts. It also takes edgeA's inward direction from this
        /// class's GetEdgeInwardDir, which adds points to ModelDesigner.testPtsBold as well.
        /// </summary>
        private static void ComputePolygonInsertVertMoveValueTest_Obselete(Edge edgeA, Edge edgeB, float edgeWeightA, float edgeWeightB,
           Polygon poly, bool canReverseDirection,
           out Vector3 vMoveDir, out Vector3 moveDirA, out Vector3 moveDirB,
           out float moveMax, out bool isNormalPolyInserPt)
        {
            //如果出入的edge不平行,并且顶部不是三角形，（只有上述两者不满足时，polyInserPt才不会重合）
            //option 1:计算公共顶点上的平均法向量
            //option 2:因为歪trim，可以不要求法向量和倒角角度中分线垂直
            //option 3:计算平均法向量与中分线的角平分线
            //说明：option2,md选择option 1
            if (poly == null)
                poly = BaseEdge.GetPolyA(edgeA) != null && (BaseEdge.GetPolyA(edgeA) == BaseEdge.GetPolyA(edgeB) ||
                    BaseEdge.GetPolyA(edgeA) == BaseEdge.GetPolyB(edgeB)) ? (Polygon)BaseEdge.GetPolyA(edgeA) : (Polygon)BaseEdge.GetPolyB(edgeA);

            Vector3 avgFaceNormal = BasePolygon.GetAverageNormal(poly);
            Vertex commonVert = BaseEdge.GetVertA(edgeA) == BaseEdge.GetVertA(edgeB) ||
                BaseEdge.GetVertA(edgeA) == BaseEdge.GetVertB(edgeB) ? (Vertex)BaseEdge.GetVertA(edgeA) : (Vertex)BaseEdge.GetVertB(edgeA);

            Vertex vA = BaseEdge.GetVertA(edgeA) != commonVert ? (Vertex)BaseEdge.GetVertA(edgeA) : (Vertex)BaseEdge.GetVertB(edgeA);
            Vertex vB = BaseEdge.GetVertA(edgeB) != commonVert ? (Vertex)BaseEdge.GetVertA(edgeB) : (Vertex)BaseEdge.GetVertB(edgeB);
            ModelDesigner.testLinePts.Add(BaseVertex.ComputeWorldPosition(vA));
            ModelDesigner.testLinePts.Add(BaseVertex.ComputeWorldPosition(commonVert));
            ModelDesigner.testLinePts.Add(BaseVertex.ComputeWorldPosition(vB));
            ModelDesigner.testLinePts.Add(BaseVertex.ComputeWorldPosition(commonVert));
            moveDirA = GetVertexPosition(vA) - GetVertexPosition(commonVert);
            moveDirB = GetVertexPosition(vB) - GetVertexPosition(commonVert);
            moveDirA = moveDirA - Vector3.Dot(avgFaceNormal, moveDirA) * avgFaceNormal;
            moveDirB = moveDirB - Vector3.Dot(avgFaceNormal, moveDirB) * avgFaceNormal;

            moveDirA = My3DUtil.NormalizeVector3(moveDirA);
            moveDirB = My3DUtil.NormalizeVector3(moveDirB);

            float angleBetweenAB = My3DUtil.GetAngleBetweenTwoVectors(moveDirA, moveDirB);//angle between AB

            float halfAngle = 0.5f * angleBetweenAB;
            float halfReverseAngle = (float)System.Math.PI - angleBetweenAB;

            Vector3 centerPolyPos = Vector3.Zero;
            BaseVertex[] commonVerts = BasePolygon.GetVertexArray(poly);

            foreach (Vertex v in commonVerts)
                centerPolyPos += GetVertexPosition(v);

            centerPolyPos *= (float)1 / commonVerts.Length;

            Vector3 inWardDirA = GetEdgeInwardDir(poly, edgeA);
            Vector3 inWardDirB = BasePolygon.GetEdgeInwardDir(poly, edgeB);
            Vector3 avgInWardDir = My3DUtil.NormalizeVector3(inWardDirA + inWardDirB);

            vMoveDir = moveDirA + moveDirB;
            vMoveDir.Normalize();
            moveMax = float.MaxValue;
            // The regular-corner threshold, the 1/sin θ scaling capped at 100, and both reversal
            // tests match the _2 variant.
            if (angleBetweenAB > 10.0f * Util.snapRangeAngle && Math.Abs(Math.PI - angleBetweenAB) > 10.0f * Util.snapRangeAngle)
            {
                isNormalPolyInserPt = true;
                moveDirA = moveDirA * Math.Min(100f, 1f / (float)Math.Tan(halfAngle) + 1f / (float)Math.Tan(halfReverseAngle));
                moveDirB = moveDirB * Math.Min(100f, 1f / (float)Math.Tan(halfAngle) + 1f / (float)Math.Tan(halfReverseAngle));

                vMoveDir = moveDirA + moveDirB;
                //判断当前的polyInsertPoint点相对桥边的polyInsertPoint有没有反向，如果反向了，那么就反向表示拉出的那个顶点的位置以便适应

                if (canReverseDirection)
                {
                    Vector3 avgNormal = avgFaceNormal;
                    Vector3 faceNormalA = BasePolygon.GetFaceNormal(poly, edgeA);
                    Vector3 faceNormalB = BasePolygon.GetFaceNormal(poly, edgeB);

                    if (Vector3.Dot(avgNormal, faceNormalA) < 0 || Vector3.Dot(avgNormal, faceNormalB) < 0)//两条connection edge所在面的法向量与中心面的法向量呈180度的时候，说明中心面是被拉长的(形象说就是另外两个不移动的那个外点跑了)
                    {
                        if (Vector3.Dot(vMoveDir, avgInWardDir) < 0)//如果此时，所得的移动方向与poly的移动方向相反，那么,可以取反
                        {
                            moveDirA = -moveDirA;
                            moveDirB = -moveDirB;
                            vMoveDir = -vMoveDir;
                        }
                    }
                    else
                    {
                        Vector3 avgCenterPosA = BasePolygon.GetFaceCenter(poly, edgeA);
                        Vector3 avgCenterPosB = BasePolygon.GetFaceCenter(poly, edgeB);
                        Vector3 CenterMoveA = avgCenterPosA - 0.5f * (GetVertexPosition(commonVert) + GetVertexPosition(vA));
                        Vector3 CenterMoveB = avgCenterPosB - 0.5f * (GetVertexPosition(commonVert) + GetVertexPosition(vB));
                        Vector3 perpDirA = My3DUtil.NormalizeVector3(GetVertexPosition(vA) - GetVertexPosition(commonVert));
                        Vector3 perpDirB = My3DUtil.NormalizeVector3(GetVertexPosition(vB) - GetVertexPosition(commonVert));
                        CenterMoveA = My3DUtil.NormalizeVector3(CenterMoveA - Vector3.Dot(CenterMoveA, perpDirA) * perpDirA);
                        CenterMoveB = My3DUtil.NormalizeVector3(CenterMoveB - Vector3.Dot(CenterMoveB, perpDirB) * perpDirB);
                        if (Vector3.Dot(vMoveDir, CenterMoveA + CenterMoveB) < 0)
                        {
                            //把vMoveDir,moveDirA,moveDirB都反向
                            moveDirA = -moveDirA;
                            moveDirB = -moveDirB;
                            vMoveDir = -vMoveDir;
                        }
                    }
                }
                float moveMaxA = ComputMaxMoveAmount(commonVert, edgeA);
                float moveMaxB = ComputMaxMoveAmount(commonVert, edgeB);
            }
            else
            {
                isNormalPolyInserPt = false;
                vMoveDir = avgInWardDir;
            }

            // As in the other overloads, a non-finite component anywhere in vMoveDir replaces it
            // with zero.
            if (float.IsInfinity(vMoveDir.X) || float.IsNaN(vMoveDir.X) || float.IsInfinity(vMoveDir.Y) || float.IsNaN(vMoveDir.Y) || float.IsInfinity(vMoveDir.Z) || float.IsNaN(vMoveDir.Z))
            {
                vMoveDir = Vector3.Zero;
            }
        }
    }
}
