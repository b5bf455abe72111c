using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        public partial class AutoGenUnit
        {
            /// <summary>
            /// The world-space amount to move the bake camera so that a poly group projected
            /// through the orthographic bake view (fovy wide, u right, v down) lands offset
            /// (in 0..1 view units) further along u and v. The caller subtracts it from both the
            /// eye and the look-at point.
            /// </summary>
            public Vector3 GetCameraOffset(Vector2 offset, float fovy)
            {
                Vector3 vUp = new Vector3(0, 1f, 0);
                if (vDir == new Vector3(0, 1, 0) || vDir == new Vector3(0, -1, 0))
                    vUp = new Vector3(0, 0, 1f);
                // Camera axes of Matrix.LookAtLH(vCenter + vDir, vCenter, vUp).
                Vector3 zAxis = Vector3.Normalize(-vDir);
                Vector3 xAxis = Vector3.Normalize(Vector3.Cross(vUp, zAxis));
                Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
                // u = 0.5 + x / fovy and v = 0.5 - y / fovy, so moving the camera by -d shifts a
                // point by +d in view space: +offset.X * fovy along x and -offset.Y * fovy along y.
                return xAxis * (offset.X * fovy) - yAxis * (offset.Y * fovy);
            }

            /// <summary>
            /// Gives the polygons of every baked poly group their place in the final texture: each
            /// vertex gets one attaching group per poly group it belongs to, holding the group's
            /// polygons at the vertex and the UV from the bake view, moved to where the group was
            /// packed in its tile (rect) and then into the tile's cell (scale, offset). Polygons
            /// taken this way leave the vertex's other attaching groups; groups left empty are
            /// dropped.
            /// </summary>
            public void RegroupAttaching()
            {
                foreach (TxBakingPolyGroup polyGroup in txBakingPolyGroups)
                {
                    if (polyGroup.tb_vert_uv.Count == 0)
                        continue;
                    // The bounds the group had in the bake view; rect now holds its packed place.
                    float uMin = float.MaxValue, vMin = float.MaxValue;
                    foreach (Vector2 uv in polyGroup.tb_vert_uv.Values)
                    {
                        uMin = Math.Min(uMin, uv.X);
                        vMin = Math.Min(vMin, uv.Y);
                    }
                    Vector2 pack = new Vector2(polyGroup.rect.X - uMin, polyGroup.rect.Y - vMin);

                    foreach (Polygon p in polyGroup.polys)
                        p.generalFlag3 = true;

                    foreach (Vertex v in polyGroup.tb_vert_uv.Keys)
                    {
                        Vector2 uv0 = (Vector2)polyGroup.tb_vert_uv[v];
                        Vector2 uv = (uv0 + pack) * polyGroup.scale + polyGroup.offset;

                        ArrayList groupPolys = new ArrayList();
                        foreach (Polygon p in polyGroup.polys)
                            if (Array.IndexOf(BasePolygon.GetVertexArray(p), v) >= 0)
                                groupPolys.Add(p);
                        if (groupPolys.Count == 0)
                            continue;

                        ArrayList polyGroups = new ArrayList();
                        ArrayList uvs = new ArrayList();
                        int n = v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups;
                        if (n <= 1)
                        {
                            polyGroups.Add(BaseVertex.GetAllPolysFromSmoothGroups(v));
                            uvs.Add(new Vector2(v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u,
                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.v));
                        }
                        else
                        {
                            for (int j = 0; j < n; j++)
                            {
                                BasePolygon[] ps;
                                Vector2 guv;
                                if (j == 0)
                                {
                                    guv = new Vector2(v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u,
                                        v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.v);
                                    ps = VertexAttachingGroup.GetPolyArray(v.component, ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0);
                                }
                                else
                                {
                                    guv = new Vector2(v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[j - 1].u,
                                        v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[j - 1].v);
                                    ps = VertexAttachingGroup.GetPolyArray(v.component, ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[j - 1]);
                                }
                                polyGroups.Add(new ArrayList(ps));
                                uvs.Add(guv);
                            }
                        }

                        // Existing groups keep only the polygons this poly group does not take.
                        ArrayList keptGroups = new ArrayList();
                        ArrayList keptUVs = new ArrayList();
                        for (int j = 0; j < polyGroups.Count; j++)
                        {
                            ArrayList kept = new ArrayList();
                            foreach (BasePolygon p in (ArrayList)polyGroups[j])
                                if (!(p is Polygon) || !((Polygon)p).generalFlag3)
                                    kept.Add(p);
                            if (kept.Count > 0)
                            {
                                keptGroups.Add(kept);
                                keptUVs.Add(uvs[j]);
                            }
                        }
                        keptGroups.Add(groupPolys);
                        keptUVs.Add(uv);

                        v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups = (short)keptUVs.Count;
                        v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0 = new VertexAttachingGroup();
                        v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended =
                            keptUVs.Count > 1 ? new VertexAttachingGroup[keptUVs.Count - 1] : null;
                        for (int j = 0; j < keptUVs.Count; j++)
                        {
                            Vector2 guv = (Vector2)keptUVs[j];
                            ArrayList polys = (ArrayList)keptGroups[j];
                            int[] polysExtended = new int[polys.Count];
                            for (int k = 0; k < polys.Count; k++)
                                polysExtended[k] = ((BasePolygon)polys[k]).polyIndexInArray;
                            if (j == 0)
                            {
                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u = guv.X;
                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.v = guv.Y;
                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.polysExtended = polysExtended;
                            }
                            else
                            {
                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[j - 1].u = guv.X;
                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[j - 1].v = guv.Y;
                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[j - 1].polysExtended = polysExtended;
                            }
                        }
                        BaseVertex.AssignAttachingSmoothGroup(v);
                    }

                    foreach (Polygon p in polyGroup.polys)
                        p.generalFlag3 = false;
                }
            }
        }
    }
}
