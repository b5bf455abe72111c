/*
 * Handles cut points stored in the CutPoint_New form, where the first two neighbours sit in the
 * fixed slots adjCp0 and adjCp1 and the first route in cutRoute0, with any more in the _Extended
 * lists. GetAdjCutPoints and GetCutRoutes flatten those slots into plain lists, and AddCutRoute
 * fills them in order. With these lists, GrowCutRouteNew_New and GrowCutRouteFromCutJointNew_New
 * follow the same walk as GrowCutRouteNew and GrowCutRouteFromCutJointNew. The joint trace shares
 * the joints list and each point's route slots across its recursive calls.
 */
using System;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>The neighbours of cp: adjCp0, adjCp1, then the extended ones.</summary>
        static ArrayList GetAdjCutPoints(ModelDesigner.CutPoint_New cp)
        {
            ArrayList adj = new ArrayList();
            // A fixed slot counts only when numAdjPts reaches it and it is non-null, while the
            // extended list is appended whatever numAdjPts says.
            if (cp.numAdjPts > 0 && cp.adjCp0 != null)
            {
                adj.Add(cp.adjCp0);
            }
            if (cp.numAdjPts > 1 && cp.adjCp1 != null)
            {
                adj.Add(cp.adjCp1);
            }
            if (cp.adjCutPts_Extended != null)
            {
                adj.AddRange(cp.adjCutPts_Extended);
            }
            return adj;
        }

        static void AddCutRoute(ModelDesigner.CutPoint_New cp, ModelDesigner.CutRoute_New route)
        {
            // The first route fills cutRoute0 and every later one goes to the lazily created
            // extended list, so numCutRoutes counts both.
            if (cp.numCutRoutes == 0)
            {
                cp.cutRoute0 = route;
            }
            else
            {
                if (cp.cutRoutes_Extended == null)
                {
                    cp.cutRoutes_Extended = new ArrayList();
                }
                cp.cutRoutes_Extended.Add(route);
            }
            cp.numCutRoutes++;
        }

        static ArrayList GetCutRoutes(ModelDesigner.CutPoint_New cp)
        {
            ArrayList routes = new ArrayList();
            if (cp.numCutRoutes > 0 && cp.cutRoute0 != null)
            {
                routes.Add(cp.cutRoute0);
            }
            if (cp.cutRoutes_Extended != null)
            {
                routes.AddRange(cp.cutRoutes_Extended);
            }
            return routes;
        }

        /// <summary>
        /// GrowCutRouteNew for the CutPoint_New form of the cut points (same walk and options).
        /// </summary>
        public static void GrowCutRouteNew_New(ModelDesigner.CutPoint_New start, ModelDesigner.CutPoint_New next, bool append, bool markAdded, ModelDesigner.CutRoute_New route, ArrayList newRoutes,
            bool allowRevisit, ref ModelDesigner.CutPoint_New endPoint, bool stopAtJoints, bool splitAtJoints)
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
            // The start's neighbour list is built once here and serves both the choice of next and
            // the splitting below.
            ArrayList startAdj = GetAdjCutPoints(start);
            if (next == null)
            {
                foreach (ModelDesigner.CutPoint_New adj in startAdj)
                {
                    if (!route.cutPoints.Contains(adj) && (allowRevisit || !adj.addedToCutRoute))
                    {
                        next = adj;
                        break;
                    }
                }
            }
            // Branches are grown before the main walk, so with markAdded their points are already
            // marked and the main walk then stops at them unless allowRevisit. Each branch is
            // appended from start, gets null for newRoutes and false for splitAtJoints, so it
            // never splits again.
            if (splitAtJoints && startAdj.Count > 2 && newRoutes != null)
            {
                foreach (ModelDesigner.CutPoint_New adj in startAdj)
                {
                    if (adj == next || route.cutPoints.Contains(adj) || (!allowRevisit && adj.addedToCutRoute))
                    {
                        continue;
                    }
                    ModelDesigner.CutRoute_New branch = new ModelDesigner.CutRoute_New();
                    newRoutes.Add(branch);
                    ModelDesigner.CutPoint_New branchEnd = null;
                    GrowCutRouteNew_New(start, adj, true, markAdded, branch, null, allowRevisit, ref branchEnd, stopAtJoints, false);
                }
            }

            ModelDesigner.CutPoint_New prev = start;
            ModelDesigner.CutPoint_New cur = next;
            // With no next to follow, the loop never runs and start stays the end point.
            endPoint = start;
            while (cur != null)
            {
                // first is the route's far end: index 0 while appending and the last item while
                // prepending. For an appended [A, B, C], reaching A again closes the route without
                // repeating A.
                ModelDesigner.CutPoint_New first = (ModelDesigner.CutPoint_New)route.cutPoints[append ? 0 : route.cutPoints.Count - 1];
                // The count check keeps a two-point back-and-forth from counting as a loop. For
                // [A, B] with cur A, the walk falls to the next check and stops there.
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
                // The joint test runs after cur is added, so a branch point with stopAtJoints ends
                // the route as its last point.
                ArrayList curAdj = GetAdjCutPoints(cur);
                if (stopAtJoints && curAdj.Count > 2)
                {
                    break;
                }
                ModelDesigner.CutPoint_New following = null;
                // The first neighbour other than prev is taken. A point whose only neighbour is
                // prev gives null and ends the walk. At an unstopped joint the neighbour order
                // picks the branch.
                foreach (ModelDesigner.CutPoint_New adj in curAdj)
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
        /// GrowCutRouteFromCutJointNew for the CutPoint_New form: traces every branch of the
        /// branch point start into a route between joints, recursively with recursive.
        /// </summary>
        public static void GrowCutRouteFromCutJointNew_New(ModelDesigner.CutPoint_New start, ModelDesigner.CutJoint_New fromJoint, ArrayList joints, bool recursive)
        {
            ModelDesigner.CutJoint_New joint = FindOrAddCutJoint_New(start, joints);
            foreach (ModelDesigner.CutPoint_New adj in GetAdjCutPoints(start))
            {
                // A branch counts as traced when a route of start already steps from start to adj
                // at either end. This also skips the return leg of a closed loop, whose
                // second-to-last point is adj.
                bool traced = false;
                foreach (ModelDesigner.CutRoute_New r in GetCutRoutes(start))
                {
                    int n = r.cutPoints.Count;
                    if (n > 1 && ((r.cutPoints[0] == start && r.cutPoints[1] == adj) || (r.cutPoints[n - 1] == start && r.cutPoints[n - 2] == adj)))
                    {
                        traced = true;
                        break;
                    }
                }
                if (traced)
                {
                    continue;
                }
                ModelDesigner.CutRoute_New route = new ModelDesigner.CutRoute_New();
                route.cutPoints.Add(start);
                ModelDesigner.CutPoint_New prev = start, cur = adj;
                while (true)
                {
                    route.cutPoints.Add(cur);
                    cur.addedToCutRoute = true;
                    ArrayList curAdj = GetAdjCutPoints(cur);
                    // Only points with exactly two neighbours are walked through. The walk ends at
                    // an open end (one neighbour), at a branch point, or back at start.
                    if (cur == start || curAdj.Count != 2)
                    {
                        break;
                    }
                    // Of the two neighbours, the one that is not prev is taken.
                    ModelDesigner.CutPoint_New following = (ModelDesigner.CutPoint_New)(curAdj[0] == prev ? curAdj[1] : curAdj[0]);
                    prev = cur;
                    cur = following;
                }
                ModelDesigner.CutPoint_New end = (ModelDesigner.CutPoint_New)route.cutPoints[route.cutPoints.Count - 1];
                route.cutJointA = joint;
                // A closed loop starts and ends at the same joint, and it is registered on start
                // only once.
                route.closed = end == start;
                AddCutRoute(start, route);
                bool newJoint = false;
                if (end == start)
                {
                    route.cutJointB = joint;
                }
                else
                {
                    // An end with fewer than three neighbours gets the route but no joint, so
                    // cutJointB is not set here.
                    AddCutRoute(end, route);
                    if (GetAdjCutPoints(end).Count > 2)
                    {
                        // newJoint is taken before FindOrAddCutJoint_New creates the joint, so
                        // recursion only happens the first time a branch point is reached. This
                        // keeps two joints from tracing each other endlessly.
                        newJoint = FindCutJoint_New(end, joints) == null;
                        route.cutJointB = FindOrAddCutJoint_New(end, joints);
                    }
                }
                if (recursive && newJoint)
                {
                    GrowCutRouteFromCutJointNew_New(end, joint, joints, true);
                }
            }
        }

        static ModelDesigner.CutJoint_New FindCutJoint_New(ModelDesigner.CutPoint_New cp, ArrayList joints)
        {
            // This is a linear search by reference on cutPoint that returns the first match or
            // null.
            foreach (ModelDesigner.CutJoint_New j in joints)
            {
                if (j.cutPoint == cp)
                {
                    return j;
                }
            }
            return null;
        }

        static ModelDesigner.CutJoint_New FindOrAddCutJoint_New(ModelDesigner.CutPoint_New cp, ArrayList joints)
        {
            ModelDesigner.CutJoint_New j = FindCutJoint_New(cp, joints);
            // A joint is created only when none exists for cp yet, so joints built through this
            // method hold at most one joint per cut point.
            if (j == null)
            {
                j = new ModelDesigner.CutJoint_New();
                j.cutPoint = cp;
                joints.Add(j);
            }
            return j;
        }
    }
}
