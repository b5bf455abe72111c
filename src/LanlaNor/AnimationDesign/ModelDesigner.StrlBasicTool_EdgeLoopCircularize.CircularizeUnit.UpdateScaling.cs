using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        partial class StrlBasicTool_EdgeLoopCircularize
        {
            partial class CircularizeUnit
            {
                /// <summary>
                /// Lays every loop out again from its recorded directions and radii: each vertex
                /// goes to its centre plus its direction, turned by rotationAngle about the loop's
                /// rotation axis, times its radius times scale.
                /// </summary>
                void UpdateScaling(float scale, float rotationAngle)
                {
                    for (int som = 0; som < arVerts.Count && som < arVertDirs.Count; som++)
                    {
                        ArrayList arV = (ArrayList)arVerts[som];
                        ArrayList dirs = (ArrayList)arVertDirs[som];
                        ArrayList radii = (ArrayList)arVertRadius[som];
                        Vector3 center = (Vector3)selectionCenters[som];
                        Hashtable tmpTable = vertPositionsInCenterAxisTables[som];
                        Matrix rot = Matrix.RotationAxis((Vector3)rotationAxises[som], rotationAngle);
                        for (int j = 0; j < arV.Count; j++)
                        {
                            Vertex v = (Vertex)arV[j];
                            Vector3 centerPos = tmpTable[v] != null ? (Vector3)tmpTable[v] : center;
                            Vector3 dir = Vector3.TransformNormal((Vector3)dirs[j], rot);
                            v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = centerPos + scale * (float)radii[j] * dir;
                        }
                    }
                    UpdateAfterDeforming();
                }

                /// <summary>
                /// How well the first loop, turned by angle (its vertex order reversed with
                /// reverse), lines up with the spline: the sum over its vertices of the dot product
                /// between the vertex direction and the direction of the matching spline point
                /// from the spline's centre, both in world space. Higher is better.
                /// </summary>
                float UpdateScaling_SplineTest(float angle, bool reverse)
                {
                    if (curveCharacter == null || arVerts.Count == 0 || arVertDirs.Count == 0)
                    {
                        return float.MinValue;
                    }
                    LanlaNor.Curve c0 = (LanlaNor.Curve)((LanlaNor.CurveCharacter)curveCharacter.character).curves[0];
                    int numPts = c0.points.Count;
                    if (numPts == 0)
                    {
                        return float.MinValue;
                    }
                    Matrix curveMat = curveCharacter.character.baseMatrix;
                    Vector3[] pts = new Vector3[numPts];
                    Vector3 splineCenter = Vector3.Zero;
                    for (int k = 0; k < numPts; k++)
                    {
                        pts[k] = Vector3.TransformCoordinate(((LanlaNor.CubicPoint)c0.points[k]).vPos, curveMat);
                        splineCenter += pts[k];
                    }
                    splineCenter /= numPts;

                    ArrayList arV = (ArrayList)arVerts[0];
                    ArrayList dirs = (ArrayList)arVertDirs[0];
                    Matrix toWorld = Matrix.RotationAxis((Vector3)rotationAxises[0], angle) * component.frame.CombinedTransformationMatrix;
                    float judgement = 0f;
                    for (int j = 0; j < arV.Count; j++)
                    {
                        int k = j * numPts / arV.Count;
                        if (reverse)
                        {
                            k = numPts - 1 - k;
                        }
                        Vector3 vertDir = My3DUtil.NormalizeVector3(Vector3.TransformNormal((Vector3)dirs[j], toWorld));
                        judgement += Vector3.Dot(vertDir, My3DUtil.NormalizeVector3(pts[k] - splineCenter));
                    }
                    return judgement;
                }
            }
        }
    }
}
