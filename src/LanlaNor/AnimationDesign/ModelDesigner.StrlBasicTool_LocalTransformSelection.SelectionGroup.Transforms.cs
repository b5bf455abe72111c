using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        private partial class StrlBasicTool_LocalTransformSelection
        {
            // A group's vertices move from their start positions (originalVertexPos_table, vertex to
            // position in component space) within the group's frame: center, and the rows of matrix
            // (X along the chain, Y up, Z forward), all in component space. Each call starts again
            // from the start positions, so repeated calls do not add up.
            private partial class SelectionGroup
            {
                private Vector3 AxisX { get { return My3DUtil.NormalizeVector3(new Vector3(matrix.M11, matrix.M12, matrix.M13)); } }
                private Vector3 AxisY { get { return My3DUtil.NormalizeVector3(new Vector3(matrix.M21, matrix.M22, matrix.M23)); } }

                /// <summary>Places every vertex at f(start position).</summary>
                private void SetPositions(System.Func<Vector3, Vector3> f)
                {
                    if (originalVertexPos_table == null)
                    {
                        return;
                    }
                    foreach (DictionaryEntry de in originalVertexPos_table)
                    {
                        Vertex v = (Vertex)de.Key;
                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = f((Vector3)de.Value);
                    }
                }

                /// <summary>Moves the group along its up axis.</summary>
                public void Move(float amount)
                {
                    Vector3 offset = amount * AxisY;
                    SetPositions(p => p + offset);
                }

                /// <summary>Turns the group about its chain axis through its centre.</summary>
                public void Rotate(float angle)
                {
                    Matrix rot = Matrix.RotationAxis(AxisX, angle);
                    Vector3 c = center;
                    SetPositions(p => c + Vector3.TransformNormal(p - c, rot));
                }

                /// <summary>Scales the group about its centre.</summary>
                public void Scale(float scale)
                {
                    Vector3 c = center;
                    SetPositions(p => c + scale * (p - c));
                }

                /// <summary>Scales the group; the normal type scales only across the chain axis, keeping the group's length.</summary>
                public void Scale(float scale, bool isNormalType)
                {
                    if (!isNormalType)
                    {
                        Scale(scale);
                        return;
                    }
                    Vector3 c = center;
                    Vector3 x = AxisX;
                    SetPositions(p =>
                    {
                        Vector3 d = p - c;
                        Vector3 along = Vector3.Dot(d, x) * x;
                        return c + along + scale * (d - along);
                    });
                }

                /// <summary>Scales the group so its radius becomes size.</summary>
                public void ScaleToSize(float size)
                {
                    if (radiusIni > 0f)
                    {
                        Scale(size / radiusIni);
                    }
                }

                /// <summary>Scales the group by the factor that brings its polygon area to the common size.</summary>
                public void EqualSizeScale()
                {
                    if (polyAreaScale > 0f)
                    {
                        Scale(polyAreaScale);
                    }
                }

                /// <summary>
                /// Moves the group so its distance from the manipulator (matTransform, in world space)
                /// is scaled by scaleIn, or, with isMove, grows by scaleIn along the same direction.
                /// </summary>
                public void DistanceTransform(float scaleIn, Matrix matTransform, bool isMove)
                {
                    Matrix toLocal = Matrix.Invert(selectionUnit.component.frame.CombinedTransformationMatrix);
                    Vector3 origin = Vector3.TransformCoordinate(new Vector3(matTransform.M41, matTransform.M42, matTransform.M43), toLocal);
                    Vector3 d = center - origin;
                    Vector3 newCenter = isMove ? center + scaleIn * My3DUtil.NormalizeVector3(d) : origin + scaleIn * d;
                    Vector3 offset = newCenter - center;
                    SetPositions(p => p + offset);
                }
            }
        }
    }
}
