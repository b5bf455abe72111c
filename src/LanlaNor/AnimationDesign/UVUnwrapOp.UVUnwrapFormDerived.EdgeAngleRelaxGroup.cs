/*
 * Relaxes the UV layout of one island's movable vertices while keeping each face's UV perimeter.
 * The constructor stores the 3D length of every edge at those vertices and collects each touching
 * face once. It uses the edges' and faces' generalFlag as scratch, so any earlier value of those
 * flags is overwritten. Relax may run one plain face-angle step of the form's RelaxFaceAngle
 * first. It then does ten rounds: record face lengths, take an angle step, record them again, then
 * push each unlocked vertex along its edges so every face regains the length it had before that
 * step.
 */
using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        private partial class UVUnwrapFormDerived
        {
            /// <summary>
            /// The movable UV vertices of one island in an edge-angle relax, with the faces they
            /// touch. Relax runs one iteration: ten rounds of an angle step followed by pulling
            /// each face back to the perimeter it had before the step, optionally with a plain
            /// face-angle step first.
            /// </summary>
            private class EdgeAngleRelaxGroup
            {
                private UVUnwrapFormDerived form;
                private UVIsland uvIsland;
                private ArrayList verts;
                private ArrayList lockedVerts;
                private bool isSphere;
                private int iterations;
                private float relaxWeight;
                private bool faceRelax;
                /// <summary>
                /// Every face touching at least one vertex in verts, listed once; the constructor
                /// fills it and Relax iterates it.
                /// </summary>
                private ArrayList uvFaces = new ArrayList();

                public EdgeAngleRelaxGroup(UVUnwrapFormDerived form, UVIsland uvIsland, ArrayList verts, ArrayList lockedVerts, bool isSphere, int iterations, float relaxWeight, bool faceRelax)
                {
                    this.form = form;
                    this.uvIsland = uvIsland;
                    this.verts = verts;
                    this.lockedVerts = lockedVerts;
                    this.isSphere = isSphere;
                    this.iterations = iterations;
                    this.relaxWeight = relaxWeight;
                    this.faceRelax = faceRelax;

                    // Each mesh length is computed once per edge, and each face is gathered once,
                    // using generalFlag to skip repeats.
                    foreach (UVVertex vert in verts)
                    {
                        foreach (UVEdge edge in vert.uvEdges)
                        {
                            edge.generalFlag = true;
                        }
                    }
                    foreach (UVVertex vert in verts)
                    {
                        foreach (UVEdge edge in vert.uvEdges)
                        {
                            if (edge.generalFlag)
                            {
                                edge.generalFlag = false;
                                // The edge's length in the mesh is the 3D distance between its two
                                // vertices' positions; for example, (0,0,0) and (3,4,0) give 5.
                                edge.lengthInMesh = (edge.vertA.vertex.component.ar_VertexGeometryInfos[edge.vertA.vertex.vertexIndexInArray].vPos_XXX -
                                    edge.vertB.vertex.component.ar_VertexGeometryInfos[edge.vertB.vertex.vertexIndexInArray].vPos_XXX).Length();
                            }
                        }
                        foreach (UVFace face in vert.uvFaces)
                        {
                            face.generalFlag = true;
                        }
                    }
                    foreach (UVVertex vert in verts)
                    {
                        foreach (UVFace face in vert.uvFaces)
                        {
                            if (face.generalFlag)
                            {
                                this.uvFaces.Add(face);
                                face.generalFlag = false;
                            }
                        }
                    }
                    foreach (UVFace face in this.uvFaces)
                    {
                        face.ComputeEdgeLength();
                    }
                }

                public void Relax(int iteration)
                {
                    if (this.faceRelax)
                    {
                        this.form.RelaxFaceAngle(this.verts, this.uvFaces, this.relaxWeight, false);
                    }

                    for (int iLoop = 0; iLoop < 10; iLoop++)
                    {
                        foreach (UVFace face in this.uvFaces)
                        {
                            // Lengths before this round's angle step go into uvLengths and
                            // uvLength. The matching values after the step go into uvLengths2 and
                            // uvLength2 below, and the correction uses the ratio of the two.
                            face.ComputeLength(out face.uvLengths, out face.uvLength);
                        }

                        this.form.RelaxFaceAngle(this.verts, this.uvFaces, this.relaxWeight, true);

                        foreach (UVFace face in this.uvFaces)
                        {
                            face.ComputeLength(out face.uvLengths2, out face.uvLength2);
                        }

                        foreach (UVVertex vert in this.verts)
                        {
                            if (vert.locked)
                            {
                                continue;
                            }
                            Vector2 vRelax = Vector2.Zero;
                            // Reads positions as they stand after the angle step. Moves are only
                            // stored in vMove and added in a later loop, so the order of verts
                            // does not change the result.
                            Vector2 vertUV = new Vector2(vert.vagu, vert.vagv);
                            foreach (UVEdge edge in vert.uvEdges)
                            {
                                UVVertex vertRelated = edge.vertA != vert ? edge.vertA : edge.vertB;
                                // Points from the neighbour toward this vertex, so a positive
                                // length pushes the two ends apart and a negative one pulls them
                                // together.
                                Vector2 vNormal = My3DUtil.NormalizeVector2(vertUV - new Vector2(vertRelated.vagu, vertRelated.vagv));
                                Vector2 vUV = Vector2.Zero;
                                int count = 0;
                                // Each face beside the edge suggests the stretch that gives the
                                // face back its perimeter; an inner edge averages its two.
                                for (int k = 0; k < 2; k++)
                                {
                                    UVFace face = k == 0 ? edge.faceA : edge.faceB;
                                    if (face != null)
                                    {
                                        // Finds which of the face's three edge slots this edge
                                        // fills. Anything that is not slot 0 or 1 is taken as slot
                                        // 2.
                                        int numEdge = face.edges[0] == edge ? 0 : (face.edges[1] == edge ? 1 : 2);
                                        // Worked example: edge length 2 after the step, perimeter
                                        // 9 before and 10 after, gives 2*9/10 - 2 = -0.2. Scaled
                                        // by 0.5 that is -0.1 along vNormal, which moves the
                                        // vertex 0.1 toward its neighbour. When the other end is
                                        // also moved, it takes the other half.
                                        float fVectorLength = face.uvLengths2[numEdge] * face.uvLength / face.uvLength2 - face.uvLengths2[numEdge];
                                        vUV += 0.5f * fVectorLength * vNormal;
                                        count++;
                                    }
                                }
                                // A border edge has only one face, so it keeps that face's full
                                // suggestion without averaging.
                                if (count == 2)
                                {
                                    vUV *= 0.5f;
                                }
                                vRelax += vUV;
                            }
                            // Here vMove holds a displacement, not a target position.
                            vert.vMove = vRelax;
                        }

                        // Moves are applied only after every vertex has computed its own, so all
                        // vertices in the round worked from the same positions.
                        foreach (UVVertex vert in this.verts)
                        {
                            if (!vert.locked)
                            {
                                vert.vagu += vert.vMove.X;
                                vert.vagv += vert.vMove.Y;
                            }
                        }
                    }
                }
            }
        }
    }
}
