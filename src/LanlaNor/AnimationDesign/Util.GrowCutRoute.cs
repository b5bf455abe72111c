using System;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Walks the cut points linked through adjCutPts from start - first to next, or to its
        /// first neighbour not yet on the route - adding each point to route, at its end with
        /// append or else at its front (start itself is added when missing). The walk stops at a
        /// point with no further neighbour, at a branch point (more than two neighbours) with
        /// stopAtJoints, at a point already on a route unless allowRevisit, or when it comes back
        /// to the route's first point, which closes the route (that point is not repeated).
        /// endPoint receives the last point reached. With markAdded the points get
        /// addedToCutRoute. With splitAtJoints a walk starting at a branch point grows every
        /// other branch into a new route added to newRoutes.
        /// </summary>
        public static void GrowCutRouteNew(ModelDesigner.CutPoint start, ModelDesigner.CutPoint next, bool append, bool markAdded, ModelDesigner.CutRoute route, ArrayList newRoutes,
            bool allowRevisit, ref ModelDesigner.CutPoint endPoint, bool stopAtJoints, bool splitAtJoints)
        {
            if (!route.cutPoints.Contains(start))
            {
                if (append)
                {
                    route.cutPoints.Add(start);
                }
                else
                {
                    route.cutPoints.Insert(0, start);
                }
            }
            if (markAdded)
            {
                start.addedToCutRoute = true;
            }
            if (next == null)
            {
                foreach (ModelDesigner.CutPoint adj in start.adjCutPts)
                {
                    if (!route.cutPoints.Contains(adj) && (allowRevisit || !adj.addedToCutRoute))
                    {
                        next = adj;
                        break;
                    }
                }
            }
            if (splitAtJoints && start.adjCutPts.Count > 2 && newRoutes != null)
            {
                // The other branches of the joint each become a route of their own.
                foreach (ModelDesigner.CutPoint adj in start.adjCutPts)
                {
                    if (adj == next || route.cutPoints.Contains(adj) || (!allowRevisit && adj.addedToCutRoute))
                    {
                        continue;
                    }
                    ModelDesigner.CutRoute branch = new ModelDesigner.CutRoute();
                    newRoutes.Add(branch);
                    ModelDesigner.CutPoint branchEnd = null;
                    GrowCutRouteNew(start, adj, true, markAdded, branch, null, allowRevisit, ref branchEnd, stopAtJoints, false);
                }
            }

            ModelDesigner.CutPoint prev = start;
            ModelDesigner.CutPoint cur = next;
            endPoint = start;
            while (cur != null)
            {
                ModelDesigner.CutPoint first = (ModelDesigner.CutPoint)route.cutPoints[append ? 0 : route.cutPoints.Count - 1];
                if (cur == first && route.cutPoints.Count > 2)
                {
                    route.closed = true;
                    endPoint = cur;
                    break;
                }
                if (route.cutPoints.Contains(cur) || (!allowRevisit && cur.addedToCutRoute))
                {
                    break;
                }
                if (append)
                {
                    route.cutPoints.Add(cur);
                }
                else
                {
                    route.cutPoints.Insert(0, cur);
                }
                if (markAdded)
                {
                    cur.addedToCutRoute = true;
                }
                endPoint = cur;
                if (stopAtJoints && cur.adjCutPts.Count > 2)
                {
                    break;
                }
                ModelDesigner.CutPoint following = null;
                foreach (ModelDesigner.CutPoint adj in cur.adjCutPts)
                {
                    if (adj != prev)
                    {
                        following = adj;
                        break;
                    }
                }
                prev = cur;
                cur = following;
            }
        }

        /// <summary>
        /// From the branch point start, traces every branch into a route up to the next branch
        /// point or open end. Each branch point gets one CutJoint (collected in joints, found again
        /// by its cut point); a route records the joints at its ends (cutJointA, cutJointB) and
        /// is listed in the cutRoutes of both end points. With recursive, the branch points
        /// reached are traced in turn. fromJoint is the joint the trace came from.
        /// </summary>
        public static void GrowCutRouteFromCutJointNew(ModelDesigner.CutPoint start, ModelDesigner.CutJoint fromJoint, ArrayList joints, bool recursive)
        {
            ModelDesigner.CutJoint joint = FindOrAddCutJoint(start, joints);
            foreach (ModelDesigner.CutPoint adj in start.adjCutPts)
            {
                if (IsCutBranchTraced(start, adj))
                {
                    continue;
                }
                ModelDesigner.CutRoute route = new ModelDesigner.CutRoute();
                route.cutPoints.Add(start);
                ModelDesigner.CutPoint prev = start, cur = adj;
                while (true)
                {
                    route.cutPoints.Add(cur);
                    cur.addedToCutRoute = true;
                    if (cur == start || cur.adjCutPts.Count != 2)
                    {
                        break;
                    }
                    ModelDesigner.CutPoint following = (ModelDesigner.CutPoint)(cur.adjCutPts[0] == prev ? cur.adjCutPts[1] : cur.adjCutPts[0]);
                    prev = cur;
                    cur = following;
                }
                ModelDesigner.CutPoint end = (ModelDesigner.CutPoint)route.cutPoints[route.cutPoints.Count - 1];
                route.cutJointA = joint;
                route.closed = end == start;
                start.cutRoutes.Add(route);
                bool newJoint = false;
                if (end == start)
                {
                    route.cutJointB = joint;
                }
                else
                {
                    end.cutRoutes.Add(route);
                    if (end.adjCutPts.Count > 2)
                    {
                        newJoint = FindCutJoint(end, joints) == null;
                        route.cutJointB = FindOrAddCutJoint(end, joints);
                    }
                }
                if (recursive && newJoint)
                {
                    GrowCutRouteFromCutJointNew(end, joint, joints, true);
                }
            }
        }

        static ModelDesigner.CutJoint FindCutJoint(ModelDesigner.CutPoint cp, ArrayList joints)
        {
            foreach (ModelDesigner.CutJoint j in joints)
            {
                if (j.cutPoint == cp)
                {
                    return j;
                }
            }
            return null;
        }

        static ModelDesigner.CutJoint FindOrAddCutJoint(ModelDesigner.CutPoint cp, ArrayList joints)
        {
            ModelDesigner.CutJoint j = FindCutJoint(cp, joints);
            if (j == null)
            {
                j = new ModelDesigner.CutJoint();
                j.cutPoint = cp;
                joints.Add(j);
            }
            return j;
        }

        /// <summary>True when a route of start already leaves it towards adj (either way round).</summary>
        static bool IsCutBranchTraced(ModelDesigner.CutPoint start, ModelDesigner.CutPoint adj)
        {
            foreach (ModelDesigner.CutRoute r in start.cutRoutes)
            {
                int n = r.cutPoints.Count;
                if (n < 2)
                {
                    continue;
                }
                if ((r.cutPoints[0] == start && r.cutPoints[1] == adj) || (r.cutPoints[n - 1] == start && r.cutPoints[n - 2] == adj))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Joins the per-polygon cut points of the polygons' cuts (ar_PolygonModelingAidInfos
        /// cuts): points on the same vertex, or on the same edge, become one CutPoint shared by
        /// every PolygonCut holding it. Within each polygon cut the points are then linked in
        /// pairs through adjCutPts (first with second, third with fourth, ...), after ordering
        /// them along the cut line when sortMultiPoints and there are more than two. Returns the
        /// distinct cut points.
        /// </summary>
        public static ArrayList IntegrateCutPoints(ArrayList polys, bool sortMultiPoints)
        {
            ArrayList result = new ArrayList();
            Hashtable byVertex = new Hashtable();
            Hashtable byEdge = new Hashtable();
            foreach (Polygon poly in polys)
            {
                Component c = (Component)poly.component;
                ArrayList cuts = c.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts;
                if (cuts == null)
                {
                    continue;
                }
                foreach (ModelDesigner.PolygonCut pc in cuts)
                {
                    for (int i = 0; i < pc.cutPoints.Count; i++)
                    {
                        ModelDesigner.CutPoint cp = (ModelDesigner.CutPoint)pc.cutPoints[i];
                        ModelDesigner.CutPoint shared = null;
                        if (cp.vertex != null)
                        {
                            shared = (ModelDesigner.CutPoint)byVertex[cp.vertex];
                            if (shared == null)
                            {
                                byVertex[cp.vertex] = cp;
                            }
                        }
                        else if (cp.edge != null)
                        {
                            shared = (ModelDesigner.CutPoint)byEdge[cp.edge];
                            if (shared == null)
                            {
                                byEdge[cp.edge] = cp;
                            }
                        }
                        if (shared != null && shared != cp)
                        {
                            pc.cutPoints[i] = shared;
                        }
                        else if (!result.Contains(cp))
                        {
                            result.Add(cp);
                        }
                    }
                    ArrayList pts = pc.cutPoints;
                    if (sortMultiPoints && pts.Count > 2)
                    {
                        pts = SortCutPointsAlongLine(pts);
                    }
                    for (int i = 0; i + 1 < pts.Count; i += 2)
                    {
                        ModelDesigner.CutPoint a = (ModelDesigner.CutPoint)pts[i], b = (ModelDesigner.CutPoint)pts[i + 1];
                        if (a != b && !a.adjCutPts.Contains(b))
                        {
                            a.adjCutPts.Add(b);
                            b.adjCutPts.Add(a);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The cut points ordered along the line through the two of them farthest apart.
        /// </summary>
        static ArrayList SortCutPointsAlongLine(ArrayList pts)
        {
            SlimDX.Vector3[] pos = new SlimDX.Vector3[pts.Count];
            for (int i = 0; i < pts.Count; i++)
            {
                pos[i] = ModelDesigner.CutPoint.GetPosition((ModelDesigner.CutPoint)pts[i]);
            }
            int ia = 0, ib = 0;
            float best = -1f;
            for (int i = 0; i < pos.Length; i++)
            {
                for (int j = i + 1; j < pos.Length; j++)
                {
                    float d = (pos[j] - pos[i]).Length();
                    if (d > best)
                    {
                        best = d;
                        ia = i;
                        ib = j;
                    }
                }
            }
            SlimDX.Vector3 dir = pos[ib] - pos[ia];
            float[] keys = new float[pos.Length];
            object[] items = pts.ToArray();
            for (int i = 0; i < pos.Length; i++)
            {
                keys[i] = SlimDX.Vector3.Dot(pos[i] - pos[ia], dir);
            }
            Array.Sort(keys, items);
            return new ArrayList(items);
        }
    }
}
