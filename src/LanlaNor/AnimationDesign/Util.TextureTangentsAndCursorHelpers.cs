using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Texture space frame of vertex v: t, the normalised sum of the texture tangents of its
        /// attaching groups, and per attaching group its bitangent bs[i] and the vertex normal
        /// ns[i].
        /// </summary>
        public static void ComputeTextureTengents(Vertex v, out Vector3 t, out Vector3[] bs, out Vector3[] ns)
        {
            BaseComponent c = v.component;
            int n = c.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups;
            bs = new Vector3[n];
            ns = new Vector3[n];
            Vector3 normal = BaseVertex.GetAverageNormal(v, false);
            Vector3 sum = Vector3.Zero;
            for (int i = 0; i < n; i++)
            {
                VertexAttachingGroup.TextrueTangentInfo info = i == 0
                    ? VertexAttachingGroup.TextrueTangentInfo.ComputeTextureTengents(ref c.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0, v)
                    : VertexAttachingGroup.TextrueTangentInfo.ComputeTextureTengents(ref c.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1], v);
                if (info != null)
                {
                    sum += info.txTangent;
                    bs[i] = info.txBitangent;
                }
                ns[i] = normal;
            }
            t = My3DUtil.NormalizeVector3(sum);
        }

        /// <summary>
        /// Where the cursor ray of the selected view meets the plane through planePt facing that
        /// ray; null when the ray runs along the plane.
        /// </summary>
        public static ReferenceVector3 GetCursorRayViewPlaneIntersectPoit(AnimationDesignGraphicWindow graphicWindow, Vector3 planePt)
        {
            Vector3 rayPt, rayDir;
            graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(out rayPt, out rayDir);
            float denom = Vector3.Dot(rayDir, rayDir);
            if (denom < 1e-12f)
            {
                return null;
            }
            float t = Vector3.Dot(planePt - rayPt, rayDir) / denom;
            return new ReferenceVector3(rayPt + t * rayDir);
        }

        /// <summary>
        /// Indices of the vertices reachable from v over at most gapSize edges (vertEdges lists
        /// each vertex's edge indices), v included; nextOrder receives the ring one edge further.
        /// </summary>
        public static ArrayList CollectAjacentVertices(Vertex v, int gapSize, int[][] vertEdges, out ArrayList nextOrder)
        {
            BaseComponent c = v.component;
            ArrayList result = new ArrayList();
            Hashtable seen = new Hashtable();
            ArrayList ring = new ArrayList();
            ring.Add(v.vertexIndexInArray);
            seen[v.vertexIndexInArray] = true;
            result.Add(v.vertexIndexInArray);
            for (int step = 0; step <= gapSize; step++)
            {
                ArrayList next = new ArrayList();
                foreach (int vi in ring)
                {
                    foreach (int ei in vertEdges[vi])
                    {
                        int other = c.ar_EdgeGeometryInfos[ei].vertA == vi ? c.ar_EdgeGeometryInfos[ei].vertB : c.ar_EdgeGeometryInfos[ei].vertA;
                        if (other > -1 && !seen.ContainsKey(other))
                        {
                            seen[other] = true;
                            next.Add(other);
                        }
                    }
                }
                if (step == gapSize)
                {
                    nextOrder = next;
                    return result;
                }
                result.AddRange(next);
                ring = next;
            }
            nextOrder = new ArrayList();
            return result;
        }

        /// <summary>
        /// True when the links around the polygons are consistent: each polygon, its edges and
        /// its corners are in component, each edge names the polygon on a side and ends at two of
        /// its corners, and each corner lists the polygon in its smooth groups and the polygon's
        /// edges at it in its edge list.
        /// </summary>
        public static bool CheckComponentDataIntegrity(Component component, ArrayList polys)
        {
            foreach (BasePolygon p in polys)
            {
                if (p == null || p.component != component || !BasePolygon.ContainedInComponent(p))
                {
                    return false;
                }
                BaseVertex[] verts = BasePolygon.GetVertexArray(p);
                foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                {
                    if (!BaseEdge.ContainedInComponent(e) || (BaseEdge.GetPolyA(e) != p && BaseEdge.GetPolyB(e) != p))
                    {
                        return false;
                    }
                    if (Array.IndexOf(verts, BaseEdge.GetVertA(e)) < 0 || Array.IndexOf(verts, BaseEdge.GetVertB(e)) < 0)
                    {
                        return false;
                    }
                }
                foreach (BaseVertex v in verts)
                {
                    if (!BaseVertex.ContainedInComponent(v) || !BaseVertex.GetAllPolysFromSmoothGroups(v).Contains(p))
                    {
                        return false;
                    }
                    BaseEdge[] vertexEdges = BaseVertex.GetEdgeArray(v);
                    foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                    {
                        if ((BaseEdge.GetVertA(e) == v || BaseEdge.GetVertB(e) == v) && Array.IndexOf(vertexEdges, e) < 0)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Converts a cursor movement in pixels into a model distance at the depth of refPoint
        /// in the selected view: the visible height there (2 d / M22, d the distance from the
        /// eye; 2 / M22 in an orthographic view) per back-buffer pixel, over the 2D zoom scale.
        /// </summary>
        public static float ComputeExtrudeAmountFromMouseMove(AnimationDesignGraphicWindow graphicWindow, float cursorMove, Vector3 refPoint)
        {
            AbstractGraphicWindow.PresentTarget target = graphicWindow.SelectedPresentTarget;
            float visibleHeight = 2f / target.matProjOriginal.M22;
            if (!target.orthographicView)
            {
                Matrix viewInverse = Matrix.Invert(target.matView);
                Vector3 eye = new Vector3(viewInverse.M41, viewInverse.M42, viewInverse.M43);
                visibleHeight *= (refPoint - eye).Length();
            }
            float amount = visibleHeight * cursorMove / target.backBufferHeight;
            return amount / target.Get2DZoomScale();
        }
    }
}
