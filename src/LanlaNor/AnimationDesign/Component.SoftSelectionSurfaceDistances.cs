namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Collections.Generic;
    using SlimDX;

    public partial class Component : BaseComponent
    {
        /// <summary>
        /// The soft selection's Over surface distances: world lengths along the mesh edges from
        /// the seed vertices (each starting at its own distance) to every visible vertex they
        /// reach within fallOut. Vertices not reached are left out.
        /// </summary>
        public static Dictionary<BaseVertex, float> GetSurfaceDistances(IDictionary<BaseVertex, float> seeds, float fallOut)
        {
            Dictionary<BaseVertex, float> distances = new Dictionary<BaseVertex, float>();
            // ordered by distance; the running number keeps equal distances apart
            SortedSet<Tuple<float, int, BaseVertex>> open = new SortedSet<Tuple<float, int, BaseVertex>>();
            int order = 0;
            foreach (KeyValuePair<BaseVertex, float> seed in seeds)
            {
                float known;
                if (seed.Value < fallOut && (!distances.TryGetValue(seed.Key, out known) || seed.Value < known))
                {
                    distances[seed.Key] = seed.Value;
                    open.Add(Tuple.Create(seed.Value, order++, seed.Key));
                }
            }
            while (open.Count > 0)
            {
                Tuple<float, int, BaseVertex> nearest = open.Min;
                open.Remove(nearest);
                BaseVertex v = nearest.Item3;
                if (nearest.Item1 > distances[v])
                {
                    continue;
                }
                Vector3 position = BaseVertex.ComputeWorldPosition(v);
                foreach (BaseEdge e in BaseVertex.GetEdgeArray(v))
                {
                    BaseVertex other = e.GetVertA() == v ? e.GetVertB() : e.GetVertA();
                    if (other == null || BaseVertex.IsHidden(other))
                    {
                        continue;
                    }
                    float d = nearest.Item1 + Vector3.Distance(position, BaseVertex.ComputeWorldPosition(other));
                    float known;
                    if (d < fallOut && (!distances.TryGetValue(other, out known) || d < known))
                    {
                        distances[other] = d;
                        open.Add(Tuple.Create(d, order++, other));
                    }
                }
            }
            return distances;
        }

        /// <summary>
        /// The Over surface distances in a shell from a soft selection center (or from the line
        /// through two centers): they start at the shell's visible vertex nearest to it.
        /// </summary>
        static Dictionary<BaseVertex, float> GetSurfaceDistances(Vertex[] shell, ReferenceVector3 center, ReferenceVector3 center2, float fallOut)
        {
            Dictionary<BaseVertex, float> seed = new Dictionary<BaseVertex, float>();
            Vertex nearestVertex = null;
            float nearest = float.MaxValue;
            foreach (Vertex v in shell)
            {
                if (BaseVertex.IsHidden(v))
                {
                    continue;
                }
                Vector3 position = BaseVertex.ComputeWorldPosition(v);
                float d = center2 == null ? Vector3.Distance(position, center.v) : My3DUtil.GetPointToLineDistance(position, center.v, center2.v);
                if (d < nearest)
                {
                    nearest = d;
                    nearestVertex = v;
                }
            }
            if (nearestVertex != null)
            {
                seed[nearestVertex] = nearest;
            }
            return GetSurfaceDistances(seed, fallOut);
        }
    }
}
