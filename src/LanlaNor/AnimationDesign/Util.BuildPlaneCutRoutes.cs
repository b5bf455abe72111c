using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Cuts the surface of component along the X line (xOrigin, xDir) and the Z line
        /// (zOrigin, zDir), each with the plane holding its line and the up axis
        /// (zDir x xDir). Each cut becomes a route: points in serial runs (chains of polygon
        /// crossings), run starts listed in the start index lists, every run ordered along its
        /// axis. intersectPoint is the surface point nearest xOrigin on the up line through it
        /// (xOrigin when the surface is not hit). Points are in world space with worldSpace,
        /// else in component space (the inputs likewise).
        /// </summary>
        public static void BuildCutRoutesAndFindIntersectionPoint(Component component, bool worldSpace, Vector3 xOrigin, Vector3 xDir, Vector3 zOrigin, Vector3 zDir,
            out Vector3 intersectPoint, out ArrayList xRoutes, out ArrayList zRoutes, out ArrayList xRouteStartIndexes, out ArrayList zRouteStartIndexes)
        {
            Matrix world = worldSpace ? component.frame.CombinedTransformationMatrix : Matrix.Identity;
            Matrix inv = Matrix.Invert(world);
            Vector3 up = My3DUtil.NormalizeVector3(Vector3.Cross(zDir, xDir));
            BuildPlaneCutRoute(component, world, Vector3.TransformCoordinate(xOrigin, inv), Vector3.TransformNormal(My3DUtil.NormalizeVector3(Vector3.Cross(xDir, up)), inv), xDir, out xRoutes, out xRouteStartIndexes);
            BuildPlaneCutRoute(component, world, Vector3.TransformCoordinate(zOrigin, inv), Vector3.TransformNormal(My3DUtil.NormalizeVector3(Vector3.Cross(zDir, up)), inv), zDir, out zRoutes, out zRouteStartIndexes);

            intersectPoint = xOrigin;
            Vector3 localPt = Vector3.TransformCoordinate(xOrigin, inv);
            Vector3 localDir = Vector3.TransformNormal(up, inv);
            float best = float.MaxValue;
            foreach (BasePolygon p in component.ar_Polys)
            {
                if (p == null) continue;
                float minDistance = float.MaxValue;
                int fi, fei;
                float bv, bw;
                Vector3 hit;
                if (GetPolygonRayIntersectInfo(component, p, 0f, false, true, 0f, 0f, false, localPt, localDir, ref minDistance, out fi, out fei, out bv, out bw, out hit))
                {
                    Vector3 w = Vector3.TransformCoordinate(hit, world);
                    float d = (w - xOrigin).Length();
                    if (d < best)
                    {
                        best = d;
                        intersectPoint = w;
                    }
                }
            }
        }

        /// <summary>
        /// Route of the plane (planePt, planeNormal; component space) across the component's
        /// polygons, as serial runs of output-space points ordered along axisDir.
        /// </summary>
        static void BuildPlaneCutRoute(Component c, Matrix toOutput, Vector3 planePt, Vector3 planeNormal, Vector3 axisDir, out ArrayList route, out ArrayList startIndexes)
        {
            route = new ArrayList();
            startIndexes = new ArrayList();
            // Crossing points keyed by the vertex or edge they lie on; segments per polygon.
            Hashtable pointPos = new Hashtable();
            Hashtable links = new Hashtable();
            foreach (BasePolygon p in c.ar_Polys)
            {
                if (p == null) continue;
                BaseVertex[] verts = BasePolygon.GetVertexArray(p);
                int n = verts.Length;
                ArrayList keys = new ArrayList();
                for (int i = 0; i < n; i++)
                {
                    Vector3 a = c.ar_VertexGeometryInfos[verts[i].vertexIndexInArray].vPos_XXX;
                    Vector3 b = c.ar_VertexGeometryInfos[verts[(i + 1) % n].vertexIndexInArray].vPos_XXX;
                    float da = Vector3.Dot(a - planePt, planeNormal), db = Vector3.Dot(b - planePt, planeNormal);
                    if (da == 0f)
                    {
                        if (!keys.Contains(verts[i])) keys.Add(verts[i]);
                        pointPos[verts[i]] = a;
                    }
                    else if (da * db < 0f)
                    {
                        BaseEdge e = BaseVertex.GetCommonEdge(verts[i], verts[(i + 1) % n], p);
                        object key = e != null ? (object)e : new DictionaryEntry(verts[i], verts[(i + 1) % n]);
                        keys.Add(key);
                        pointPos[key] = a + da / (da - db) * (b - a);
                    }
                }
                for (int k = 0; k + 1 < keys.Count; k += 2)
                {
                    LinkNodes(links, keys[k], keys[k + 1]);
                }
            }
            Hashtable used = new Hashtable();
            // Runs start at loose ends first, then closed loops anywhere.
            ArrayList starts = new ArrayList();
            foreach (object k in links.Keys) if (((ArrayList)links[k]).Count == 1) starts.Add(k);
            foreach (object k in links.Keys) if (((ArrayList)links[k]).Count != 1) starts.Add(k);
            foreach (object s in starts)
            {
                if (used.ContainsKey(s)) continue;
                ArrayList run = new ArrayList();
                object cur = s;
                while (cur != null)
                {
                    used[cur] = true;
                    run.Add(Vector3.TransformCoordinate((Vector3)pointPos[cur], toOutput));
                    object next = null;
                    foreach (object o in (ArrayList)links[cur])
                    {
                        if (!used.ContainsKey(o)) { next = o; break; }
                    }
                    cur = next;
                }
                if (run.Count < 2) continue;
                // a closed loop ends where it began
                if (((ArrayList)links[s]).Count != 1 && run.Count > 2) run.Add(run[0]);
                if (Vector3.Dot((Vector3)run[run.Count - 1] - (Vector3)run[0], axisDir) < 0f) run.Reverse();
                startIndexes.Add(route.Count);
                route.AddRange(run);
            }
        }
    }
}
