/*
 * FaceEdge joins two vertices, the faces on either side and a MeshEdge, and keeps a list of cut
 * points found on it. BuildRectangle caches world-space bounds the same way Face does: padded
 * front and right projection rectangles plus a bounding sphere. Cut points are added through
 * cutPoints_Add, copied out through GetCutPoints and queried through CheckCutPoint. All three lock
 * on the FaceEdge itself, so an add from one thread cannot interleave with a copy or query on
 * another.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;

using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public class FaceEdge
    {
        public int indexInArray;

        public Vertex vertA;
        public Vertex vertB;
        public Face faceA;
        public Face faceB;
        public MeshEdge edge;
        public RectangleF frontRect;
        public RectangleF rightRect;
        public Vector3 center;
        public float radius;
        public bool outsideCutRange;
        public bool booleanFllag;
        public ArrayList cutPoints = new ArrayList();
        public static void BuildRectangle(FaceEdge edge)
        {
            Vertex v0 = edge.vertA;
            Vertex v1 = edge.vertB;
            // Each end is moved into world space by transforming its stored position with its
            // component frame's combined matrix.
            Vector3 p0 =
            Vector3.TransformCoordinate(v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX,
            edge.vertA.component.frame.CombinedTransformationMatrix);

            Vector3 p1 =
                Vector3.TransformCoordinate(v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX,
                edge.vertB.component.frame.CombinedTransformationMatrix);

            float min_x, max_x, min_y, max_y, min_z, max_z;
            min_x = Math.Min(p0.X, p1.X);
            max_x = Math.Max(p0.X, p1.X);
            min_y = Math.Min(p0.Y, p1.Y);
            max_y = Math.Max(p0.Y, p1.Y);
            min_z = Math.Min(p0.Z, p1.Z);
            max_z = Math.Max(p0.Z, p1.Z);

            // The padding follows Face.BuildRectangle: the snap range comes from vertA's
            // component, and each side moves out by twice that range.
            float regionalRange = My3DUtil.GetSnapRange(edge.vertA.component.boundingRadius); 

            min_x -= 2 * regionalRange;
            max_x += 2 * regionalRange;
            min_y -= 2 * regionalRange;
            max_y += 2 * regionalRange;
            min_z -= 2 * regionalRange;
            max_z += 2 * regionalRange;

            // The axes are swapped as in Face: the front rectangle holds y on X and x on Y; the
            // right rectangle holds z on X and y on Y.
            edge.frontRect.X = min_y;
            edge.frontRect.Y = min_x;
            edge.frontRect.Width = max_y - min_y;
            edge.frontRect.Height = max_x - min_x;

            edge.rightRect.X = min_z;
            edge.rightRect.Y = min_y;
            edge.rightRect.Width = max_z - min_z;
            edge.rightRect.Height = max_y - min_y;

            edge.center = 0.5f * (p0 + p1);
            // The radius is 1.1 times the full length around the midpoint, so the sphere reaches
            // well past both ends; for a length of 10 it is 11, while each end sits only 5 from
            // the center.
            edge.radius = 1.1f * (p0 - p1).Length( );
        }

        /// <summary>
        /// Adds the cut point through the locked path, so the add waits for any copy or query in
        /// progress.
        /// </summary>
        public void cutPoints_Add(ModelDesigner.FaceCutPoint cp)
        {
            this.CheckOrAddCutPoints(cp, null, null, null, -1);
            return;
        }

        public ArrayList GetCutPoints()
        {
            return this.AddOrGetCutPoints(null);
        }

        /// <summary>
        /// With a null argument, this copies the list into a new ArrayList while holding the lock,
        /// so the caller can iterate the copy while other threads keep adding.
        /// </summary>
        private ArrayList AddOrGetCutPoints(ModelDesigner.FaceCutPoint cp)
        {
            if (cp == null)
            {
                ArrayList arrP = new ArrayList();
                lock (this)
                {
                    foreach (ModelDesigner.FaceCutPoint p in this.cutPoints)
                    {
                        arrP.Add(p);
                    }
                }
                return arrP;
            }
            this.cutPoints.Add(cp);
            return null;
        }

        /// <summary>
        /// The index picks the test: 0 and 2 look for vert, 1 for vert paired with this edge, 3 for
        /// anything on edge, 4 for vert paired with face, and 5 for anything on face; edge must be
        /// non-null for 1 and 3, face for 4 and 5.
        /// </summary>
        public bool CheckCutPoint(Vertex vert, FaceEdge edge, Face face, int index)
        {
            return this.CheckOrAddCutPoints(null, vert, edge, face, index);
        }

        private bool CheckOrAddCutPoints(ModelDesigner.FaceCutPoint cp, Vertex vert, FaceEdge edge, Face face, int index)
        {
            lock (this)
            {
                if (cp == null)
                {
                    bool check = false;
                    // Index 0 is true if any stored cut point lies on vert itself.
                    if (index == 0)
                    {
                        foreach (ModelDesigner.FaceCutPoint cutPt in this.cutPoints)
                        {
                            if (cutPt.vertex == vert) { check = true; break; }
                        }
                    }
                    else if (index == 1)
                    {
                        foreach (ModelDesigner.FaceCutPoint cutPt in this.cutPoints)
                        {
                            // A cut point at a vertex matches only when that vertex is an end of
                            // edge and its partner on the boolean object is vert.
                            if (cutPt.vertex != null)
                            {
                                if ((cutPt.vertex == edge.vertA || cutPt.vertex == edge.vertB) && cutPt.cutPtOnBooleanObject.vertex != null && cutPt.cutPtOnBooleanObject.vertex == vert)
                                {
                                    check = true; break;
                                }
                            }
                            else if (cutPt.edge != null && cutPt.edge == edge)
                            {
                                // A cut point on edge itself matches vert when its partner is a
                                // vertex, and matches regardless of vert when its partner is not a
                                // vertex.
                                if (cutPt.cutPtOnBooleanObject.vertex != null)
                                {
                                    if (cutPt.cutPtOnBooleanObject.vertex == vert)
                                    {
                                        check = true; break;
                                    }
                                }
                                else
                                {
                                    check = true; break;
                                }

                            }
                            // This broader test matches any cut point on edge or at either of
                            // its ends whose partner is vert.
                            if ((cutPt.edge == edge || cutPt.vertex == edge.vertA || cutPt.vertex == edge.vertB)
                                && cutPt.cutPtOnBooleanObject.vertex != null && cutPt.cutPtOnBooleanObject.vertex == vert)
                            {
                                check = true; break;
                            }
                        }
                    }
                    else if (index == 2)
                    {
                        // Index 2 runs the same vertex test as index 0.
                        foreach (ModelDesigner.FaceCutPoint cutPt in this.cutPoints)
                        {
                            if (cutPt.vertex == vert) { check = true; break; }
                        }
                    }
                    else if (index == 3)
                    {
                        foreach (ModelDesigner.FaceCutPoint cutPt in this.cutPoints)
                        {
                            // Index 3 ignores vert and the partner: any cut point at either end of
                            // edge, or on edge itself, counts.
                            if (cutPt.vertex != null)
                            {
                                if (cutPt.vertex == edge.vertA || cutPt.vertex == edge.vertB) { check = true; break; }
                            }
                            else if (cutPt.edge != null && cutPt.edge == edge)
                            {
                                check = true; break;
                            }
                        }
                    }
                    else if (index == 4)
                    {
                        foreach (ModelDesigner.FaceCutPoint cutPt in this.cutPoints)
                        {
                            // Index 4 needs a cut point at one of face's vertices or on one of its
                            // edges, with vert as its partner vertex.
                            if (cutPt.vertex != null)
                            {
                                if (face.vertices.Contains(cutPt.vertex) && cutPt.cutPtOnBooleanObject.vertex == vert) { check = true; break; }
                            }
                            else if (cutPt.edge != null && face.faceEdges.Contains(cutPt.edge) && cutPt.cutPtOnBooleanObject.vertex == vert)
                            {
                                check = true; break;
                            }
                        }
                    }
                    else if (index == 5)
                    {
                        foreach (ModelDesigner.FaceCutPoint cutPt in this.cutPoints)
                        {
                            // Index 5 ignores the partner: a cut point at a face vertex, on a face
                            // edge, or on the face itself counts; the face is checked only when
                            // the cut point has no vertex and no edge.
                            if (cutPt.vertex != null)
                            {
                                if (face.vertices.Contains(cutPt.vertex))
                                {
                                    check = true; break;
                                }
                            }
                            else if (cutPt.edge != null)
                            {
                                if (face.faceEdges.Contains(cutPt.edge))
                                {
                                    check = true; break;
                                }
                            }
                            else if (cutPt.face != null && cutPt.face == face)
                            {
                                check = true; break;
                            }
                        }
                    }

                    // Any other index, including the -1 that cutPoints_Add passes, returns false.
                    return check;
                }
                else
                {
                    // A non-null cp is appended without any duplicate check, and false is
                    // returned.
                    this.cutPoints.Add(cp);
                    return false;
                }
            }
        }
    }
}
