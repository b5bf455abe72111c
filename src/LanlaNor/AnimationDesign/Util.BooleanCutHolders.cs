using System;
using System.Collections;
using LanlaNor;
using SlimDX;
using FaceCutPoint = LanlaNor.AnimationDesign.ModelDesigner.FaceCutPoint;
using FaceCutPointHolder = LanlaNor.AnimationDesign.ModelDesigner.FaceCutPointHolder;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>Temporary links along face edges, per holder (BuildFaceEdgeCutPointLink).</summary>
        static Hashtable faceEdgeCutPointLinks = new Hashtable();

        /// <summary>The faces a holder lies in: its face, the faces of its edge, or those around its vertex.</summary>
        static ArrayList GetHolderFaces(FaceCutPointHolder h)
        {
            ArrayList faces = new ArrayList();
            if (h.face != null)
            {
                faces.Add(h.face);
            }
            else if (h.edge != null)
            {
                if (h.edge.faceA != null) faces.Add(h.edge.faceA);
                if (h.edge.faceB != null) faces.Add(h.edge.faceB);
            }
            else if (h.vertex != null)
            {
                VertexFaceInfo[] infos = ((Component)h.vertex.component).ar_VertexFaceInfos;
                if (infos != null && infos[h.vertex.vertexIndexInArray].faces != null) faces.AddRange(infos[h.vertex.vertexIndexInArray].faces);
            }
            return faces;
        }

        /// <summary>
        /// Step 7: for every face in the cut range that a cut reaches, the angle between the face
        /// and its polygon (the tilt undone when the face is unfolded onto the polygon plane).
        /// </summary>
        static void BuildFaceUnfoldDataInfo(BooleanBlockUnit blu)
        {
            Matrix world = blu.component.frame.CombinedTransformationMatrix;
            foreach (Face f in blu.faces)
            {
                if (f.outsideCutRange || f.poly == null) continue;
                bool reached = false;
                foreach (FaceEdge fe in f.faceEdges)
                {
                    foreach (FaceCutPoint cp in fe.cutPoints)
                    {
                        reached |= cp.adjCutPts.Count > 0;
                    }
                }
                if (!reached) continue;
                Vector3 pn = My3DUtil.NormalizeVector3(Vector3.TransformNormal(BasePolygon.GetAverageNormal(f.poly), world));
                Vector3 fn = My3DUtil.NormalizeVector3(f.normal);
                f.unfoldAngle = (float)Math.Acos(Math.Max(-1f, Math.Min(1f, Vector3.Dot(pn, fn))));
            }
        }

        /// <summary>
        /// The holder of cut point cp, made when missing; cut points at one place (on one vertex,
        /// or within snap of each other) share one, which lies on the vertex, else on the real
        /// edge, else on the internal edge of any of them.
        /// </summary>
        static FaceCutPointHolder GetOrCreateHolder(FaceCutPoint cp, Hashtable byVertex, ArrayList holders, float snap)
        {
            if (cp.cph != null)
            {
                return cp.cph;
            }
            FaceCutPointHolder shared = cp.vertex != null ? (FaceCutPointHolder)byVertex[cp.vertex] : null;
            if (shared == null)
            {
                Vector3 pos = FaceCutPoint.GetPosition(cp);
                foreach (FaceCutPointHolder other in holders)
                {
                    if ((other.Position - pos).Length() < snap)
                    {
                        shared = other;
                        break;
                    }
                }
            }
            if (shared != null)
            {
                shared.faceCutPoints.Add(cp);
                cp.cph = shared;
                if (shared.vertex == null && cp.vertex != null)
                {
                    shared.vertex = cp.vertex;
                    shared.edge = null;
                    shared.face = null;
                }
                else if (shared.vertex == null && cp.edge != null && (shared.edge == null || (shared.edge.edge == null && cp.edge.edge != null)))
                {
                    shared.edge = cp.edge;
                    shared.face = null;
                }
                if (shared.vertex != null) byVertex[shared.vertex] = shared;
                return shared;
            }
            FaceCutPointHolder h = new FaceCutPointHolder(cp);
            if (cp.vertex != null) byVertex[cp.vertex] = h;
            holders.Add(h);
            return h;
        }

        /// <summary>
        /// Step 8: one holder per cut point place on each object (cut points on a vertex or within
        /// snap of each other share it), paired with the holder of the matching cut point on the other object, and linked
        /// like their cut points, but not along a stretch where B lies flat on A (LiesInSharedPlane): in a face
        /// plane both share, every cut point links with every other, and such a web of links cuts nothing.
        /// </summary>
        static void BuildFaceCutPointHolders(BooleanBlockUnit bluA, BooleanBlockUnit bluB)
        {
            bluA.faceCutPointHolders = new ArrayList();
            bluB.faceCutPointHolders = new ArrayList();
            Hashtable byVertexA = new Hashtable(), byVertexB = new Hashtable();
            float snapA = My3DUtil.GetSnapRange_Fine(bluA.component.boundingRadius), snapB = My3DUtil.GetSnapRange_Fine(bluB.component.boundingRadius);
            for (int pass = 0; pass < 2; pass++)
            {
                BooleanBlockUnit own = pass == 0 ? bluA : bluB, other = pass == 0 ? bluB : bluA;
                foreach (FaceEdge fe in other.faceEdges)
                {
                    foreach (FaceCutPoint cp in fe.cutPoints)
                    {
                        FaceCutPointHolder h = GetOrCreateHolder(cp, pass == 0 ? byVertexA : byVertexB, own.faceCutPointHolders, pass == 0 ? snapA : snapB);
                        if (cp.cutPtOnBooleanObject == null) continue;
                        FaceCutPointHolder partner = GetOrCreateHolder(cp.cutPtOnBooleanObject, pass == 0 ? byVertexB : byVertexA, other.faceCutPointHolders, pass == 0 ? snapB : snapA);
                        if (h.cutPtHolderOnBooleanObject == null) h.cutPtHolderOnBooleanObject = partner;
                        if (partner.cutPtHolderOnBooleanObject == null) partner.cutPtHolderOnBooleanObject = h;
                    }
                }
            }
            foreach (BooleanBlockUnit blu in new BooleanBlockUnit[] { bluA, bluB })
            {
                foreach (FaceCutPointHolder h in blu.faceCutPointHolders)
                {
                    foreach (FaceCutPoint cp in h.faceCutPoints)
                    {
                        foreach (FaceCutPoint adj in cp.adjCutPts)
                        {
                            if (adj.cph != null && adj.cph != h && !h.adjCutPointHolders.Contains(adj.cph)
                                && !(blu == bluA ? LiesInSharedPlane(h, adj.cph, h.cutPtHolderOnBooleanObject, adj.cph.cutPtHolderOnBooleanObject)
                                                 : LiesInSharedPlane(h.cutPtHolderOnBooleanObject, adj.cph.cutPtHolderOnBooleanObject, h, adj.cph)))
                                h.adjCutPointHolders.Add(adj.cph);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when B's surface lies flat on A's along the stretch between two places (a0, a1 their
        /// holders on A, b0, b1 on B): every face of B holding both lies in the plane of a face of A
        /// holding both. B does not leave A's surface there (faces sharing a plane), so it is no cut
        /// line of A; the lines where B's faces leave that plane still are.
        /// </summary>
        static bool LiesInSharedPlane(FaceCutPointHolder a0, FaceCutPointHolder a1, FaceCutPointHolder b0, FaceCutPointHolder b1)
        {
            if (a0 == null || a1 == null || b0 == null || b1 == null) return false;
            ArrayList facesA0 = GetHolderFaces(a0), facesA1 = GetHolderFaces(a1), facesB1 = GetHolderFaces(b1);
            bool any = false;
            foreach (Face fb in GetHolderFaces(b0))
            {
                if (!facesB1.Contains(fb)) continue;
                bool flat = false;
                foreach (Face fa in facesA0)
                {
                    flat |= facesA1.Contains(fa) && My3DUtil.TwoVectorsAlligned(fa.normal, fb.normal);
                }
                if (!flat) return false;
                any = true;
            }
            return any;
        }

        /// <summary>
        /// Step 9: drops holders of bluX without a partner among bluY's holders; gives the others
        /// their position, their place in the faces they lie in and their position on the
        /// unfolded polygon plane (X and Z axes, origin at the polygon centre).
        /// </summary>
        static void SetupFaceCutPointHolders(BooleanBlockUnit bluX, BooleanBlockUnit bluY)
        {
            foreach (Face f in bluX.faces) f.faceCutPointHolders.Clear();
            ArrayList kept = new ArrayList();
            foreach (FaceCutPointHolder h in bluX.faceCutPointHolders)
            {
                if (h.cutPtHolderOnBooleanObject == null || !bluY.faceCutPointHolders.Contains(h.cutPtHolderOnBooleanObject))
                {
                    foreach (FaceCutPointHolder adj in h.adjCutPointHolders) adj.adjCutPointHolders.Remove(h);
                    h.adjCutPointHolders.Clear();
                    continue;
                }
                kept.Add(h);
                Vector3 pos = h.Position;
                h.vPos_XXX = new ReferenceVector3(pos);
                ArrayList faces = GetHolderFaces(h);
                foreach (Face f in faces)
                {
                    if (!f.faceCutPointHolders.Contains(h)) f.faceCutPointHolders.Add(h);
                }
                if (faces.Count > 0 && ((Face)faces[0]).poly != null)
                {
                    Polygon poly = ((Face)faces[0]).poly;
                    Vector3 n = My3DUtil.NormalizeVector3(BasePolygon.GetAverageNormal(poly));
                    Vector3 u = My3DUtil.NormalizeVector3(Math.Abs(n.X) < 0.9f ? Vector3.Cross(n, new Vector3(1f, 0f, 0f)) : Vector3.Cross(n, new Vector3(0f, 1f, 0f)));
                    Vector3 w = Vector3.Cross(n, u);
                    Vector3 center = Vector3.Zero;
                    BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
                    foreach (BaseVertex v in verts) center += poly.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                    center *= 1f / verts.Length;
                    Vector3 d = pos - center;
                    h.vPosUnfold = new Vector3(Vector3.Dot(d, u), 0f, Vector3.Dot(d, w));
                }
            }
            bluX.faceCutPointHolders = kept;
        }

        /// <summary>Drops links of holders to themselves and repeated links, and makes every link two-way.</summary>
        static void RemoveRedundantAdjFaceCutPointHolders(BooleanBlockUnit blu)
        {
            foreach (FaceCutPointHolder h in blu.faceCutPointHolders)
            {
                ArrayList clean = new ArrayList();
                foreach (FaceCutPointHolder adj in h.adjCutPointHolders)
                {
                    if (adj != h && !clean.Contains(adj)) clean.Add(adj);
                }
                h.adjCutPointHolders = clean;
            }
            foreach (FaceCutPointHolder h in blu.faceCutPointHolders)
            {
                foreach (FaceCutPointHolder adj in h.adjCutPointHolders)
                {
                    if (!adj.adjCutPointHolders.Contains(h)) adj.adjCutPointHolders.Add(h);
                }
            }
        }

        /// <summary>
        /// Step 10: a holder inside a face or on an edge within the fine snap range of a corner
        /// of its polygon moves onto that corner, unless the corner already has a holder.
        /// </summary>
        static void SnapFaceCutPointHolders(BooleanBlockUnit bluA, BooleanBlockUnit bluB)
        {
            foreach (BooleanBlockUnit blu in new BooleanBlockUnit[] { bluA, bluB })
            {
                float snap = My3DUtil.GetSnapRange_Fine(blu.component.boundingRadius);
                Hashtable taken = new Hashtable();
                foreach (FaceCutPointHolder h in blu.faceCutPointHolders)
                {
                    if (h.vertex != null) taken[h.vertex] = true;
                }
                foreach (FaceCutPointHolder h in blu.faceCutPointHolders)
                {
                    if (h.vertex != null) continue;
                    Vector3 pos = h.Position;
                    foreach (Face f in GetHolderFaces(h))
                    {
                        if (f.poly == null) continue;
                        Vertex hit = null;
                        foreach (Vertex v in BasePolygon.GetVertexArray(f.poly))
                        {
                            if (!taken.ContainsKey(v) && (blu.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - pos).Length() < snap)
                            {
                                hit = v;
                                break;
                            }
                        }
                        if (hit == null) continue;
                        taken[hit] = true;
                        h.vertex = hit;
                        h.edge = null;
                        h.face = null;
                        h.vPos_XXX = new ReferenceVector3(blu.component.ar_VertexGeometryInfos[hit.vertexIndexInArray].vPos_XXX);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Links the holders lying on one real mesh edge (its end vertices included) in their
        /// order along it, for the next step; the links added are remembered and the holders on
        /// real edges marked linked.
        /// </summary>
        static void BuildFaceEdgeCutPointLink(BooleanBlockUnit blu)
        {
            Hashtable onEdge = new Hashtable();
            foreach (FaceCutPointHolder h in blu.faceCutPointHolders)
            {
                if (h.edge == null || h.edge.edge == null) continue;
                h.linked = true;
                if (!onEdge.ContainsKey(h.edge)) onEdge[h.edge] = new ArrayList();
                ((ArrayList)onEdge[h.edge]).Add(h);
            }
            foreach (FaceCutPointHolder h in blu.faceCutPointHolders)
            {
                if (h.vertex == null) continue;
                foreach (FaceEdge fe in onEdge.Keys)
                {
                    if (fe.vertA == h.vertex || fe.vertB == h.vertex)
                    {
                        h.linked = true;
                        ((ArrayList)onEdge[fe]).Add(h);
                    }
                }
            }
            foreach (FaceEdge fe in onEdge.Keys)
            {
                ArrayList list = (ArrayList)onEdge[fe];
                Vector3 a = BaseVertex.GetVertexPosition_General(fe.vertA);
                float[] keys = new float[list.Count];
                for (int i = 0; i < list.Count; i++) keys[i] = (((FaceCutPointHolder)list[i]).Position - a).Length();
                object[] sorted = list.ToArray();
                Array.Sort(keys, sorted);
                for (int i = 0; i + 1 < sorted.Length; i++)
                {
                    FaceCutPointHolder h0 = (FaceCutPointHolder)sorted[i], h1 = (FaceCutPointHolder)sorted[i + 1];
                    if (h0 == h1 || h0.adjCutPointHolders.Contains(h1)) continue;
                    h0.adjCutPointHolders.Add(h1);
                    h1.adjCutPointHolders.Add(h0);
                    AddTempLink(h0, h1);
                    AddTempLink(h1, h0);
                }
            }
        }

        static void AddTempLink(FaceCutPointHolder h, FaceCutPointHolder other)
        {
            if (!faceEdgeCutPointLinks.ContainsKey(h)) faceEdgeCutPointLinks[h] = new ArrayList();
            ((ArrayList)faceEdgeCutPointLinks[h]).Add(other);
        }

        /// <summary>
        /// With the edge links in place: drops links to holders no longer in the block, and a
        /// direct link between two holders on one real edge when another holder lies between
        /// them on it (the edge links already cover that stretch).
        /// </summary>
        static void RemoveRedundantAdjFaceCutPointHolders2(BooleanBlockUnit blu)
        {
            Hashtable inList = new Hashtable();
            foreach (FaceCutPointHolder h in blu.faceCutPointHolders) inList[h] = true;
            foreach (FaceCutPointHolder h in blu.faceCutPointHolders)
            {
                ArrayList drop = new ArrayList();
                ArrayList temp = (ArrayList)faceEdgeCutPointLinks[h];
                foreach (FaceCutPointHolder adj in h.adjCutPointHolders)
                {
                    if (!inList.ContainsKey(adj))
                    {
                        drop.Add(adj);
                        continue;
                    }
                    if (temp == null || temp.Contains(adj) || !h.linked || !adj.linked) continue;
                    // Both on one real edge but not neighbours along it.
                    if (h.edge != null && adj.edge == h.edge)
                    {
                        foreach (FaceCutPointHolder mid in temp)
                        {
                            if (mid != adj && ((ArrayList)faceEdgeCutPointLinks[mid] ?? new ArrayList()).Contains(adj))
                            {
                                drop.Add(adj);
                                break;
                            }
                        }
                    }
                }
                foreach (FaceCutPointHolder adj in drop)
                {
                    h.adjCutPointHolders.Remove(adj);
                    adj.adjCutPointHolders.Remove(h);
                }
            }
        }

        /// <summary>Takes the edge links of BuildFaceEdgeCutPointLink out again and clears the linked marks.</summary>
        static void ClearFaceEdgeCutPointLink(BooleanBlockUnit blu)
        {
            foreach (FaceCutPointHolder h in blu.faceCutPointHolders)
            {
                ArrayList temp = (ArrayList)faceEdgeCutPointLinks[h];
                if (temp != null)
                {
                    foreach (FaceCutPointHolder other in temp) h.adjCutPointHolders.Remove(other);
                    faceEdgeCutPointLinks.Remove(h);
                }
                h.linked = false;
            }
        }

        /// <summary>
        /// Drops holders left without links, or whose partner was dropped, from both blocks and
        /// from their faces.
        /// </summary>
        static void RemoveMediaFaceCutPointHolders(BooleanBlockUnit bluA, BooleanBlockUnit bluB)
        {
            bool removed;
            do
            {
                removed = false;
                foreach (BooleanBlockUnit blu in new BooleanBlockUnit[] { bluA, bluB })
                {
                    BooleanBlockUnit other = blu == bluA ? bluB : bluA;
                    ArrayList kept = new ArrayList();
                    foreach (FaceCutPointHolder h in blu.faceCutPointHolders)
                    {
                        if (h.adjCutPointHolders.Count > 0 && h.cutPtHolderOnBooleanObject != null && other.faceCutPointHolders.Contains(h.cutPtHolderOnBooleanObject))
                        {
                            kept.Add(h);
                            continue;
                        }
                        foreach (FaceCutPointHolder adj in h.adjCutPointHolders) adj.adjCutPointHolders.Remove(h);
                        foreach (Face f in GetHolderFaces(h)) f.faceCutPointHolders.Remove(h);
                        removed = true;
                    }
                    blu.faceCutPointHolders = kept;
                }
            } while (removed);
        }

        /// <summary>
        /// Step 12: keeps the final links in adjCutPointHoldersSave and divides every polygon of
        /// the block that a cut line crosses along its holders (DividPolygon), replacing it in
        /// the block by the pieces. divided tells whether any polygon was divided.
        /// </summary>
        static void DivideBooleanPolygon(BooleanBlockUnit blu, out bool divided)
        {
            divided = false;
            foreach (FaceCutPointHolder h in blu.faceCutPointHolders)
            {
                h.adjCutPointHoldersSave = new ArrayList(h.adjCutPointHolders);
                // a corner holder is its vertex, also where no polygon of it is divided
                if (h.resultVertex == null) h.resultVertex = h.vertex;
            }
            foreach (Polygon p in new ArrayList(blu.polys))
            {
                ArrayList holders = new ArrayList();
                bool crosses = false;
                foreach (FaceCutPointHolder h in blu.faceCutPointHolders)
                {
                    if (!FaceCutPointHolder.IsOnPolygon(h, p)) continue;
                    holders.Add(h);
                    crosses |= h.vertex == null;
                }
                if (!crosses)
                {
                    // Only corner holders: a division is needed only for a link across p.
                    foreach (FaceCutPointHolder h in holders)
                    {
                        foreach (FaceCutPointHolder adj in h.adjCutPointHolders)
                        {
                            if (holders.Contains(adj) && BaseVertex.GetCommonEdge(h.vertex, adj.vertex, p) == null) crosses = true;
                        }
                    }
                }
                if (!crosses) continue;
                ArrayList newPolys = DividPolygonCore(p, holders, false, false);
                ArrayList old = new ArrayList();
                old.Add(p);
                blu.RemoveItems(old);
                blu.AddItems(newPolys);
                divided = true;
            }
        }
    }
}
