using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo
        {
            /// <summary>A working copy of a line object.</summary>
            CharacterHolder Clone(CharacterHolder ch)
            {
                return ch.Clone();
            }

            /// <summary>
            /// Walks the open (one-sided) border from edge towards vertex: borders gets the border
            /// edges in order, holeVertices the vertices met, starting with vertex. The walk ends when
            /// it is back at edge or the border stops; wikedEdge is set when a vertex has more than
            /// one onward border edge (the first one is taken).
            /// </summary>
            static void GetOpenEdgeLoop(Edge edge, Vertex vertex, out bool wikedEdge, out ArrayList borders, out ArrayList holeVertices)
            {
                wikedEdge = false;
                borders = new ArrayList();
                holeVertices = new ArrayList();
                borders.Add(edge);
                Edge current = edge;
                Vertex v = vertex;
                while (v != null && !holeVertices.Contains(v))
                {
                    holeVertices.Add(v);
                    Edge next = null;
                    foreach (Edge e in BaseVertex.GetEdgeArray(v))
                    {
                        if (e == current || (BaseEdge.GetPolyA(e) != null && BaseEdge.GetPolyB(e) != null))
                        {
                            continue;
                        }
                        if (next == null)
                        {
                            next = e;
                        }
                        else
                        {
                            wikedEdge = true;
                        }
                    }
                    if (next == null || next == edge)
                    {
                        break;
                    }
                    borders.Add(next);
                    v = (Vertex)(BaseEdge.GetVertA(next) != v ? BaseEdge.GetVertA(next) : BaseEdge.GetVertB(next));
                    current = next;
                }
            }

            /// <summary>
            /// Whether the 3D segments a0-a1 and b0-b1 come within distThreshold of each other. kA and
            /// kB are the fractions (0..1) of the closest points along each segment; accurateA and
            /// accurateB tell whether that point lies strictly inside its segment (not clamped to an end).
            /// </summary>
            static bool IsTwoLineintersecting(Vector3 a0, Vector3 a1, Vector3 b0, Vector3 b1, float distThreshold,
                out float kA, out float kB, out bool accurateA, out bool accurateB)
            {
                Vector3 u = a1 - a0;
                Vector3 v = b1 - b0;
                Vector3 w = a0 - b0;
                float a = Vector3.Dot(u, u);
                float b = Vector3.Dot(u, v);
                float c = Vector3.Dot(v, v);
                float d = Vector3.Dot(u, w);
                float e = Vector3.Dot(v, w);
                float denom = a * c - b * b;
                float s = (a > 0 && denom > 1e-12f) ? (b * e - c * d) / denom : 0f;
                accurateA = s > 0f && s < 1f;
                s = Math.Max(0f, Math.Min(1f, s));
                float t = c > 0 ? (b * s + e) / c : 0f;
                accurateB = t > 0f && t < 1f;
                if (t < 0f || t > 1f)
                {
                    // The point on b is clamped, so the point on a is found again for that end.
                    t = Math.Max(0f, Math.Min(1f, t));
                    float s2 = a > 0 ? (b * t - d) / a : 0f;
                    accurateA = s2 > 0f && s2 < 1f;
                    s = Math.Max(0f, Math.Min(1f, s2));
                }
                kA = s;
                kB = t;
                Vector3 pa = a0 + u * s;
                Vector3 pb = b0 + v * t;
                return Vector3.Distance(pa, pb) <= distThreshold;
            }
        }
    }
}
