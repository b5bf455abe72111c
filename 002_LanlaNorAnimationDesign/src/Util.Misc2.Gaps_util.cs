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
    }
}
