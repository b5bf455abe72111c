using System;
using System.Collections;
using System.Collections.Generic;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        private partial class UVUnwrapFormDerived
        {
            private SymmetryChecker symmetryChecker;

            /// <summary>
            /// Finds the mirror partner of every UV vertex from the pairs the user picks with the
            /// symmetry tool. One pair is not enough; once two picked pairs are neighbours on both
            /// sides (an edge and its mirror edge), the match is carried over the polygons by
            /// topology: a polygon on one side of a matched edge matches the polygon with the same
            /// number of corners on the mirrored side, walked the other way round.
            /// </summary>
            private class SymmetryChecker
            {
                /// <summary>There are UV polygons to match.</summary>
                public bool symmetryPossible;

                private readonly Dictionary<UVVertex, List<UVPoly>> polysOfVertex = new Dictionary<UVVertex, List<UVPoly>>();
                private readonly Dictionary<UVVertex, UVVertex> partner = new Dictionary<UVVertex, UVVertex>();

                public SymmetryChecker(UVUnwrapFormDerived form)
                {
                    if (form.uvPolys != null)
                    {
                        foreach (UVPoly poly in form.uvPolys)
                        {
                            if (poly.uvVertices == null) continue;
                            foreach (UVVertex v in poly.uvVertices)
                            {
                                List<UVPoly> list;
                                if (!polysOfVertex.TryGetValue(v, out list))
                                {
                                    list = new List<UVPoly>();
                                    polysOfVertex[v] = list;
                                }
                                list.Add(poly);
                            }
                        }
                    }
                    symmetryPossible = polysOfVertex.Count > 0;
                }

                /// <summary>
                /// Records that vertB mirrors vertA. Returns the vertex-to-partner table found by
                /// carrying the match over the mesh (vertices on the symmetry line map to
                /// themselves), or null when the pairs picked so far do not fix the symmetry yet or
                /// contradict the topology.
                /// </summary>
                public Hashtable AddVertex(UVVertex vertA, UVVertex vertB)
                {
                    if (!symmetryPossible || vertA == null || vertB == null) return null;
                    UVVertex old;
                    if ((partner.TryGetValue(vertA, out old) && old != vertB) || (partner.TryGetValue(vertB, out old) && old != vertA))
                    {
                        // A new choice replaces the old one.
                        partner.Clear();
                    }
                    partner[vertA] = vertB;
                    partner[vertB] = vertA;

                    // A seed: a neighbour of vertA already matched to a neighbour of vertB.
                    foreach (UVVertex n in Neighbours(vertA))
                    {
                        UVVertex m;
                        if (partner.TryGetValue(n, out m) && IsNeighbour(vertB, m))
                        {
                            Dictionary<UVVertex, UVVertex> result = Propagate(vertA, n, vertB, m);
                            if (result == null) return null;
                            Hashtable table = new Hashtable();
                            foreach (KeyValuePair<UVVertex, UVVertex> kv in result)
                                table[kv.Key] = kv.Value;
                            return table;
                        }
                    }
                    return null;
                }

                private IEnumerable<UVVertex> Neighbours(UVVertex v)
                {
                    List<UVVertex> result = new List<UVVertex>();
                    List<UVPoly> polys;
                    if (!polysOfVertex.TryGetValue(v, out polys)) return result;
                    foreach (UVPoly p in polys)
                    {
                        int n = p.uvVertices.Count;
                        int i = p.uvVertices.IndexOf(v);
                        UVVertex a = (UVVertex)p.uvVertices[(i + 1) % n];
                        UVVertex b = (UVVertex)p.uvVertices[(i + n - 1) % n];
                        if (!result.Contains(a)) result.Add(a);
                        if (!result.Contains(b)) result.Add(b);
                    }
                    return result;
                }

                private bool IsNeighbour(UVVertex a, UVVertex b)
                {
                    foreach (UVVertex n in Neighbours(a))
                        if (n == b) return true;
                    return false;
                }

                /// <summary>+1 when b follows a in the polygon, -1 when a follows b, 0 when they are not an edge of it.</summary>
                private static int Direction(UVPoly p, UVVertex a, UVVertex b)
                {
                    int n = p.uvVertices.Count;
                    int i = p.uvVertices.IndexOf(a);
                    if (i < 0) return 0;
                    if (p.uvVertices[(i + 1) % n] == b) return 1;
                    if (p.uvVertices[(i + n - 1) % n] == b) return -1;
                    return 0;
                }

                /// <summary>
                /// Walks from the matched edge (x1, x2) ~ (y1, y2) over the polygons. Null when the
                /// walk meets a contradiction (a vertex would get two partners).
                /// </summary>
                private Dictionary<UVVertex, UVVertex> Propagate(UVVertex x1, UVVertex x2, UVVertex y1, UVVertex y2)
                {
                    Dictionary<UVVertex, UVVertex> map = new Dictionary<UVVertex, UVVertex>(partner);
                    Dictionary<UVPoly, bool> done = new Dictionary<UVPoly, bool>();
                    Queue<UVVertex[]> queue = new Queue<UVVertex[]>();
                    queue.Enqueue(new UVVertex[] { x1, x2, y1, y2 });
                    while (queue.Count > 0)
                    {
                        UVVertex[] e = queue.Dequeue();
                        List<UVPoly> polys;
                        if (!polysOfVertex.TryGetValue(e[0], out polys)) continue;
                        foreach (UVPoly p in polys)
                        {
                            if (done.ContainsKey(p)) continue;
                            int dirP = Direction(p, e[0], e[1]);
                            if (dirP == 0) continue;
                            // The mirror polygon has the mirrored edge the other way round.
                            UVPoly q = null;
                            List<UVPoly> qs;
                            if (polysOfVertex.TryGetValue(e[2], out qs))
                            {
                                foreach (UVPoly c in qs)
                                {
                                    if (c.uvVertices.Count == p.uvVertices.Count && Direction(c, e[2], e[3]) == -dirP)
                                    {
                                        q = c;
                                        break;
                                    }
                                }
                            }
                            if (q == null) continue;
                            done[p] = true;
                            done[q] = true;
                            int n = p.uvVertices.Count;
                            int ip = p.uvVertices.IndexOf(e[0]);
                            int iq = q.uvVertices.IndexOf(e[2]);
                            UVVertex[] ps = new UVVertex[n];
                            UVVertex[] qv = new UVVertex[n];
                            for (int k = 0; k < n; k++)
                            {
                                ps[k] = (UVVertex)p.uvVertices[((ip + k * dirP) % n + n) % n];
                                qv[k] = (UVVertex)q.uvVertices[((iq - k * dirP) % n + n) % n];
                            }
                            for (int k = 0; k < n; k++)
                            {
                                UVVertex have;
                                if (map.TryGetValue(ps[k], out have) && have != qv[k]) return null;
                                if (map.TryGetValue(qv[k], out have) && have != ps[k]) return null;
                                map[ps[k]] = qv[k];
                                map[qv[k]] = ps[k];
                            }
                            for (int k = 0; k < n; k++)
                            {
                                int k1 = (k + 1) % n;
                                queue.Enqueue(new UVVertex[] { ps[k], ps[k1], qv[k], qv[k1] });
                            }
                        }
                    }
                    return map;
                }
            }
        }
    }
}
