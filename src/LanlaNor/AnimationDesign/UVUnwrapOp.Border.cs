/*
 * Builds per-boundary and per-face data for UV unwrapping. Border takes a closed loop of edges,
 * sums their lengths, records one vertex per edge in loop order, and clears isValid when a vertex
 * does not touch exactly two open edges or the loop does not close. FaceInfo reads a triangle's
 * three vertex positions from their component and caches its center, edge midpoints, normal,
 * corner angles and each edge's share of the perimeter. ComputeTargetUVLength then combines those
 * shares with UV coordinates from vertexInfos, which the constructor does not fill, so those slots
 * must be set before it is called.
 */
using System;
using System.Collections;
using SlimDX;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        private partial class Border
        {
            public ArrayList vertexInfos = new ArrayList();
            public bool isValid = true;

            public Border(ArrayList edgeInfos)
            {
                this.edgeInfos = edgeInfos;

                for (int i = 0; i < edgeInfos.Count; i++)
                {
                    EdgeInfo ei = (EdgeInfo)edgeInfos[i];
                    this.length += ei.length;
                }

                // The length is summed before this check, so a loop of two or fewer edges still
                // accumulates length and then throws; two edges cannot enclose an area.
                if (this.edgeInfos.Count <= 2)
                {
                    throw new Exception();
                }

                for (int i = 0; i < edgeInfos.Count; i++)
                {
                    EdgeInfo ei = (EdgeInfo)edgeInfos[i];
                    EdgeInfo eip1 = (EdgeInfo)edgeInfos[(i + 1) % edgeInfos.Count];

                    // Takes the endpoint of edge i that is not shared with edge i+1, which is the
                    // vertex shared with edge i-1. For the loop (A,B),(B,C),(C,A) this records A,
                    // B, C in that order.
                    VertexInfo vi;
                    if (ei.vertA != eip1.vertA && ei.vertA != eip1.vertB)
                    {
                        vi = ei.vertA;
                    }
                    else
                    {
                        vi = ei.vertB;
                    }

                    this.vertexInfos.Add(vi);

                    // Counts this vertex's edges that lack one of their two faces, meaning open
                    // edges. A vertex on a single clean boundary has exactly two; any other count
                    // marks the border invalid without stopping the loop.
                    int count = 0;
                    foreach (EdgeInfo ei2 in vi.edgeInfos)
                    {
                        if (ei2.faceA == null || ei2.faceB == null)
                        {
                            count++;
                        }
                    }

                    if (count != 2)
                    {
                        this.isValid = false;
                    }

                    // On the last edge, its other endpoint must be the first recorded vertex for
                    // the loop to close. In the A, B, C example the last edge (C,A) has vi = C, so
                    // first = A, which equals vertexInfos[0].
                    if (i == edgeInfos.Count - 1)
                    {
                        VertexInfo first;
                        if (ei.vertA != vi)
                        {
                            first = ei.vertA;
                        }
                        else
                        {
                            first = ei.vertB;
                        }

                        // The cast to object makes this a reference comparison against the
                        // ArrayList element.
                        if ((object)first != this.vertexInfos[0])
                        {
                            this.isValid = false;
                        }
                    }
                }
            }
        }

        private class FaceInfo
        {
            public FaceInfo[] adjFaceInfos = new FaceInfo[3];
            public VertexInfo[] vertexInfos = new VertexInfo[3];
            public EdgeInfo[] edgeInfos = new EdgeInfo[3];
            public Vector3[] edgeCenters = new Vector3[3];
            /// <summary>
            /// Each edge's fraction of the 3D perimeter, in the same edge order as edgeCenters:
            /// v1-v2, v2-v3, v3-v1.
            /// </summary>
            public float[] lengthProportions = new float[3];
            public float[] targetUVLength = new float[3];

            public float[] angles = new float[3];

            public Face face;

            public ReferenceMatrix localMatrix;

            public Vector2 centerUVPoint;

            public Vector3 center;

            public bool generalFalg;
            public bool generalFalg1;

            public FaceInfo(Face face)
            {
                this.face = face;

                Vertex v1 = face.vertices[0];
                Vertex v2 = face.vertices[1];
                Vertex v3 = face.vertices[2];

                // All three vertices must belong to a component so that their positions can be
                // read from its geometry array. If any does not, the face is only marked invalid
                // and every cached value stays zero.
                if (BaseVertex.ContainedInComponent(v1) && BaseVertex.ContainedInComponent(v2) && BaseVertex.ContainedInComponent(v3))
                {
                    this.center = (v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX + v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX + v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX) * (1.0f / 3.0f);
                    this.edgeCenters[0] = 0.5f * (v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX + v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX);
                    this.edgeCenters[1] = 0.5f * (v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX + v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX);
                    this.edgeCenters[2] = 0.5f * (v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX + v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX);

                    // The normal is written back onto the shared Face. A zero cross product means
                    // collinear or coincident vertices, so the face is flagged invalid and its
                    // angles are left at zero.
                    this.face.normal = My3DUtil.NormalizeVector3(Vector3.Cross(v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX - v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX, v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX - v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX));

                    this.face.isInvalidFace = this.face.normal == Vector3.Zero;

                    if (!this.face.isInvalidFace)
                    {
                        this.angles[0] = My3DUtil.GetAngleBetweenTwoVectors(v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX - v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX, v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX - v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX, this.face.normal);
                        this.angles[1] = My3DUtil.GetAngleBetweenTwoVectors(v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX - v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX, v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX - v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX, this.face.normal);
                        this.angles[2] = My3DUtil.GetAngleBetweenTwoVectors(v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX - v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX, v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX - v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX, this.face.normal);
                    }
                    float vv1v2 = (v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX - v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX).Length();
                    float vv2v3 = (v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX - v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX).Length();
                    float vv3v1 = (v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX - v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX).Length();
                    float lc = vv1v2 + vv2v3 + vv3v1;
                    // Proportions are set only when the perimeter exceeds the snap range, which
                    // avoids dividing by a near-zero length. For edges 3, 4 and 5 the perimeter is
                    // 12 and the proportions are 0.25, 0.333 and 0.417.
                    if (lc > My3DUtil.generalSnapRange)
                    {
                        this.lengthProportions[0] = vv1v2 / lc;
                        this.lengthProportions[1] = vv2v3 / lc;
                        this.lengthProportions[2] = vv3v1 / lc;
                    }
                }
                else
                {
                    this.face.isInvalidFace = true;
                }
            }

            /// <summary>
            /// Computes the triangle's area in UV space as half of |a|·|b|·sin θ over the two edges
            /// leaving vertex 0. The angle goes to Math.Sin, so it is used as radians. For UVs
            /// (0,0), (2,0) and (0,1), θ is 90° and the area is 0.5·2·1·1 = 1.
            /// </summary>
            public static float GetFaceArea(FaceInfo f)
            {
                float r = 0.0f;
                VertexInfo v11 = f.vertexInfos[0];
                Vector2 v1 = new Vector2(v11.vagu, v11.vagv);

                VertexInfo v12 = f.vertexInfos[1];
                Vector2 v2 = new Vector2(v12.vagu, v12.vagv);

                VertexInfo v13 = f.vertexInfos[2];
                Vector2 v3 = new Vector2(v13.vagu, v13.vagv);

                Vector2 localVector1 = v2 - v1;
                Vector2 localVector2 = v3 - v1;
                Vector2 localVector3 = v3 - v1;
                float localAngle = My3DUtil.GetAngleBetweenTwoVectors(My3DUtil.NormalizeVector2(localVector1), My3DUtil.NormalizeVector2(localVector2));

                r = 0.5f * localVector1.Length() * localVector2.Length() * (float)Math.Sin(localAngle);
                return r;
            }

            /// <summary>
            /// Redistributes the current UV perimeter so that each edge follows its 3D length
            /// ratio. With a UV perimeter of 6 and proportions 0.25, 0.333 and 0.417, the targets
            /// are 1.5, 2 and 2.5. Faces whose proportions were never set get all-zero targets.
            /// </summary>
            public void ComputeTargetUVLength()
            {
                float vv1v2 = (new Vector2(this.vertexInfos[1].vagu, this.vertexInfos[1].vagv) - new Vector2(this.vertexInfos[0].vagu, this.vertexInfos[0].vagv)).Length();
                float vv2v3 = (new Vector2(this.vertexInfos[2].vagu, this.vertexInfos[2].vagv) - new Vector2(this.vertexInfos[1].vagu, this.vertexInfos[1].vagv)).Length();
                float vv3v1 = (new Vector2(this.vertexInfos[0].vagu, this.vertexInfos[0].vagv) - new Vector2(this.vertexInfos[2].vagu, this.vertexInfos[2].vagv)).Length();
                float lc = vv1v2 + vv2v3 + vv3v1;
                this.targetUVLength[0] = lc * this.lengthProportions[0];
                this.targetUVLength[1] = lc * this.lengthProportions[1];
                this.targetUVLength[2] = lc * this.lengthProportions[2];
            }


        }
    }
}
