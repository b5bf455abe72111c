using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Builds a polygon through the given vertices (in loop order) of their component.
        /// </summary>
        public static Polygon CreatePolygon(ArrayList vertices)
        {
            Polygon createdPoly;
            CreatePolygon((Component)((BaseVertex)vertices[0]).component, vertices, null, out createdPoly);
            return createdPoly;
        }

        public static void CreatePolygon(Component component, ArrayList vertices, ArrayList edgesForVertices, out Polygon createdPoly)
        {
            ArrayList newVertices;
            CreatePolygon(component, vertices, edgesForVertices, out createdPoly, out newVertices);
        }

        /// <summary>
        /// Builds a polygon in component through vertices, given in loop order. An entry may be a
        /// Vector3, for which a new vertex is made at that position (reported in newVertices).
        /// edgesForVertices[i], when given and not null, is the edge from vertex i to vertex i + 1
        /// (the last one closes the loop); otherwise an existing edge between the two is reused or
        /// a new one made. Each corner gets a smooth and attaching group of its own for the new
        /// polygon, and the polygon takes the material of a neighbouring polygon.
        /// </summary>
        public static void CreatePolygon(Component component, ArrayList vertices, ArrayList edgesForVertices, out Polygon createdPoly, out ArrayList newVertices)
        {
            newVertices = new ArrayList();
            int n = vertices.Count;
            BaseVertex[] verts = new BaseVertex[n];
            for (int i = 0; i < n; i++)
            {
                if (vertices[i] is Vector3)
                {
                    Vertex v = new Vertex(component);
                    component.AddVertexIntoArray(v);
                    component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)vertices[i];
                    newVertices.Add(v);
                    verts[i] = v;
                }
                else
                {
                    verts[i] = (BaseVertex)vertices[i];
                }
            }

            SkinMaterial material = null;
            ArrayList edges = new ArrayList();
            for (int i = 0; i < n; i++)
            {
                BaseVertex vA = verts[i], vB = verts[(i + 1) % n];
                BaseEdge e = (edgesForVertices != null && i < edgesForVertices.Count) ? (BaseEdge)edgesForVertices[i] : null;
                if (e == null)
                {
                    e = BaseVertex.GetCommonEdge(vA, vB);
                }
                if (e == null)
                {
                    e = new Edge(component);
                    component.AddEdgeIntoArray(e);
                    BaseEdge.SetVertA(e, vA);
                    BaseEdge.SetVertB(e, vB);
                    BaseVertex.AddEdge(vA, e);
                    BaseVertex.AddEdge(vB, e);
                }
                else if (material == null)
                {
                    BasePolygon neighbour = BaseEdge.GetPolyA(e) ?? BaseEdge.GetPolyB(e);
                    if (neighbour != null)
                    {
                        material = ((Polygon)neighbour).skinMaterial;
                    }
                }
                edges.Add(e);
            }
            if (material == null)
            {
                foreach (BaseVertex v in verts)
                {
                    ArrayList polys = BaseVertex.GetAllPolysFromSmoothGroups(v);
                    if (polys.Count > 0)
                    {
                        material = ((Polygon)polys[0]).skinMaterial;
                        break;
                    }
                }
            }
            if (material == null)
            {
                foreach (BasePolygon p in component.ar_Polys)
                {
                    if (p != null)
                    {
                        material = ((Polygon)p).skinMaterial;
                        break;
                    }
                }
            }

            Polygon poly = new Polygon(component);
            component.AddPolyIntoArray(poly);
            poly.skinMaterial = material;
            BasePolygon.SetPolygonVertices(poly, verts);
            BasePolygon.AssignEdges(poly, edges);
            for (int i = 0; i < n; i++)
            {
                BaseEdge e = (BaseEdge)edges[i];
                // On an edge still held on both sides (a polygon being replaced), the new polygon
                // takes the side of the one that runs the edge the same way.
                if (BaseEdge.GetPolyA(e) == null || (BaseEdge.GetPolyB(e) != null && RunsFromTo(BaseEdge.GetPolyA(e), verts[i], verts[(i + 1) % n])))
                {
                    BaseEdge.SetPolyA(e, poly);
                }
                else
                {
                    BaseEdge.SetPolyB(e, poly);
                }
            }
            foreach (BaseVertex v in verts)
            {
                VertexSmoothGroup s = new VertexSmoothGroup();
                VertexSmoothGroup.AddPoly(ref s, poly);
                BaseVertex.AddSmoothGroup(v, ref s);

                VertexAttachingGroup ag = new VertexAttachingGroup();
                VertexAttachingGroup.AddPoly(ref ag, poly);
                BaseVertex.AddAttachingGroup(v, ref ag);
                BaseVertex.AssignAttachingSmoothGroup(v);
            }
            createdPoly = poly;
        }

        /// <summary>Whether polygon p has corner b right after corner a.</summary>
        static bool RunsFromTo(BasePolygon p, BaseVertex a, BaseVertex b)
        {
            BaseVertex[] pv = BasePolygon.GetVertexArray(p);
            int k = Array.IndexOf(pv, a);
            return k > -1 && pv[(k + 1) % pv.Length] == b;
        }

        public static void RebuildSymmetrySide(Component component, bool positiveSide)
        {
            Hashtable old_new_polyTable, old_new_edgeTable;
            RebuildSymmetrySide(component, positiveSide, out old_new_polyTable, out old_new_edgeTable);
        }

        /// <summary>
        /// Side of v relative to the symmetry plane: 0 on the centre, 1 on the side kept by a
        /// rebuild from positiveSide, -1 on the side it replaces.
        /// </summary>
        static int SymmetrySideOf(BaseVertex v, bool positiveSide)
        {
            Vector3 pos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
            if (BaseVertex.IsSymmetricalCenter(v.component, pos))
            {
                return 0;
            }
            return BaseVertex.IsSymmetricalPositive(v.component, pos) == positiveSide ? 1 : -1;
        }

        /// <summary>
        /// Makes the component symmetrical again from one side: every polygon reaching into the
        /// other side is deleted, each polygon of the kept side is mirrored across the symmetry
        /// plane (its corners on the centre are shared), and each deleted polygon that crossed the
        /// centre is rebuilt from its kept corners and the mirrors of those. Centre vertices are
        /// snapped onto the plane and all symmetry links are set anew. old_new_polyTable maps each
        /// rebuilt crossing polygon, old_new_edgeTable each deleted edge that has a counterpart
        /// between the new corners, to its replacement.
        /// </summary>
        public static void RebuildSymmetrySide(Component component, bool positiveSide, out Hashtable old_new_polyTable, out Hashtable old_new_edgeTable)
        {
            old_new_polyTable = new Hashtable();
            old_new_edgeTable = new Hashtable();
            if (component == null || component.symmetryAxis < 0)
            {
                return;
            }

            // Classify the polygons.
            ArrayList keptPolys = new ArrayList();
            ArrayList removedPolys = new ArrayList();
            ArrayList crossPolys = new ArrayList();
            ArrayList keptVertices = new ArrayList();
            foreach (BasePolygon p in component.ar_Polys)
            {
                if (p == null)
                {
                    continue;
                }
                bool hasKept = false, hasRemoved = false;
                foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                {
                    int side = SymmetrySideOf(v, positiveSide);
                    if (side > 0)
                    {
                        hasKept = true;
                        if (!keptVertices.Contains(v))
                        {
                            keptVertices.Add(v);
                        }
                    }
                    else if (side < 0)
                    {
                        hasRemoved = true;
                    }
                }
                if (hasRemoved)
                {
                    removedPolys.Add(p);
                    if (hasKept)
                    {
                        crossPolys.Add(p);
                    }
                }
                else if (hasKept)
                {
                    keptPolys.Add(p);
                }
            }

            // Each removed-side corner stands for the mirror of its kept partner: the linked
            // symmetrical vertex when that lies on the kept side, else the kept vertex nearest to
            // its mirrored position.
            Hashtable partnerOf = new Hashtable();
            foreach (BasePolygon p in removedPolys)
            {
                foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                {
                    if (partnerOf.ContainsKey(v) || SymmetrySideOf(v, positiveSide) >= 0)
                    {
                        continue;
                    }
                    BaseVertex partner = BaseVertex.GetSymmetricalVertex(v);
                    if (partner == null || SymmetrySideOf(partner, positiveSide) <= 0)
                    {
                        partner = null;
                        Vector3 target = MirrorAcrossSymmetryAxis(component, component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                        float best = float.MaxValue;
                        foreach (BaseVertex k in keptVertices)
                        {
                            Vector3 diff = component.ar_VertexGeometryInfos[k.vertexIndexInArray].vPos_XXX - target;
                            float d = Vector3.Dot(diff, diff);
                            if (d < best)
                            {
                                best = d;
                                partner = k;
                            }
                        }
                    }
                    if (partner != null)
                    {
                        partnerOf[v] = partner;
                    }
                }
            }

            // Corner lists of the crossing polygons and the end points of the deleted edges, in
            // terms of surviving vertices (a key "m" + kept vertex stands for its mirror).
            ArrayList crossCorners = new ArrayList();
            foreach (BasePolygon p in crossPolys)
            {
                ArrayList corners = new ArrayList();
                foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                {
                    object corner = SymmetrySideOf(v, positiveSide) >= 0 ? (object)v : (partnerOf[v] != null ? new object[] { partnerOf[v] } : null);
                    corners.Add(corner);
                }
                crossCorners.Add(corners);
            }
            Hashtable removedEdgeEnds = new Hashtable();
            foreach (BasePolygon p in removedPolys)
            {
                foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                {
                    if (removedEdgeEnds.ContainsKey(e))
                    {
                        continue;
                    }
                    BaseVertex a = BaseEdge.GetVertA(e), b = BaseEdge.GetVertB(e);
                    object endA = SymmetrySideOf(a, positiveSide) >= 0 ? (object)a : (partnerOf[a] != null ? new object[] { partnerOf[a] } : null);
                    object endB = SymmetrySideOf(b, positiveSide) >= 0 ? (object)b : (partnerOf[b] != null ? new object[] { partnerOf[b] } : null);
                    removedEdgeEnds[e] = new object[] { endA, endB };
                }
            }
            Hashtable crossInfo = new Hashtable();
            foreach (Polygon p in crossPolys)
            {
                crossInfo[p] = new object[] { p.skinMaterial, p.selected, p.hidden };
            }

            // Positions of every corner of the deleted polygons, for corners that go with them.
            Hashtable posOf = new Hashtable();
            foreach (BasePolygon p in removedPolys)
            {
                foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                {
                    posOf[v] = component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                }
            }

            // Delete the polygons reaching into the replaced side. RemovePolygons works on the
            // selected flags, so the selection is set aside meanwhile.
            if (removedPolys.Count > 0)
            {
                Hashtable selection = new Hashtable();
                foreach (BasePolygon p in component.ar_Polys)
                {
                    if (p != null)
                    {
                        selection[p] = p.selected;
                        p.selected = removedPolys.Contains(p);
                    }
                }
                RemovePolygons(component, removedPolys);
                foreach (BasePolygon p in component.ar_Polys)
                {
                    if (p != null && selection.ContainsKey(p))
                    {
                        p.selected = (bool)selection[p];
                    }
                }
            }

            // Kept or centre corners used only by deleted polygons went with them; they are made
            // anew at their old places.
            Hashtable revived = new Hashtable();
            for (int i = 0; i < keptVertices.Count; i++)
            {
                keptVertices[i] = ReviveSymmetryCorner(component, (BaseVertex)keptVertices[i], posOf, revived);
            }
            foreach (ArrayList corners in crossCorners)
            {
                for (int i = 0; i < corners.Count; i++)
                {
                    if (corners[i] is BaseVertex)
                    {
                        corners[i] = ReviveSymmetryCorner(component, (BaseVertex)corners[i], posOf, revived);
                    }
                    else if (corners[i] != null)
                    {
                        object[] m = (object[])corners[i];
                        m[0] = ReviveSymmetryCorner(component, (BaseVertex)m[0], posOf, revived);
                    }
                }
            }
            foreach (object[] ends in removedEdgeEnds.Values)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (ends[i] is BaseVertex)
                    {
                        ends[i] = revived.ContainsKey(ends[i]) ? revived[ends[i]] : ends[i];
                    }
                    else if (ends[i] != null)
                    {
                        object[] m = (object[])ends[i];
                        m[0] = revived.ContainsKey(m[0]) ? revived[m[0]] : m[0];
                    }
                }
            }

            // Centre vertices lie exactly on the plane.
            foreach (BaseVertex v in component.ar_Vertexs)
            {
                if (v != null && !v.isIsolated && SymmetrySideOf(v, positiveSide) == 0)
                {
                    Vector3 pos = component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                    component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = 0.5f * (pos + MirrorAcrossSymmetryAxis(component, pos));
                }
            }

            // Mirror vertices of the kept side.
            Hashtable mirrorOf = new Hashtable();
            foreach (BaseVertex k in keptVertices)
            {
                Vertex m = new Vertex(component);
                component.AddVertexIntoArray(m);
                component.ar_VertexGeometryInfos[m.vertexIndexInArray].vPos_XXX = MirrorAcrossSymmetryAxis(component, component.ar_VertexGeometryInfos[k.vertexIndexInArray].vPos_XXX);
                mirrorOf[k] = m;
            }

            // Mirrored polygons run the other way round so they face outwards too.
            foreach (Polygon p in keptPolys)
            {
                BaseVertex[] verts = BasePolygon.GetVertexArray(p);
                ArrayList corners = new ArrayList();
                for (int i = verts.Length - 1; i >= 0; i--)
                {
                    corners.Add(mirrorOf.ContainsKey(verts[i]) ? mirrorOf[verts[i]] : verts[i]);
                }
                Polygon mp;
                CreatePolygon(component, corners, null, out mp);
                mp.skinMaterial = p.skinMaterial;
                mp.hidden = p.hidden;
            }

            // Rebuild the polygons that crossed the centre.
            for (int i = 0; i < crossPolys.Count; i++)
            {
                ArrayList corners = new ArrayList();
                foreach (object corner in (ArrayList)crossCorners[i])
                {
                    BaseVertex v = ResolveSymmetryCorner(corner, mirrorOf);
                    if (v == null)
                    {
                        corners = null;
                        break;
                    }
                    if (corners.Count == 0 || corners[corners.Count - 1] != v)
                    {
                        corners.Add(v);
                    }
                }
                if (corners != null && corners.Count > 1 && corners[0] == corners[corners.Count - 1])
                {
                    corners.RemoveAt(corners.Count - 1);
                }
                if (corners == null || corners.Count < 3)
                {
                    continue;
                }
                Polygon np;
                CreatePolygon(component, corners, null, out np);
                object[] info = (object[])crossInfo[crossPolys[i]];
                np.skinMaterial = (SkinMaterial)info[0];
                np.selected = (bool)info[1];
                np.hidden = (bool)info[2];
                old_new_polyTable[crossPolys[i]] = np;
            }

            // Deleted edges that reappear between the new corners.
            foreach (DictionaryEntry entry in removedEdgeEnds)
            {
                object[] ends = (object[])entry.Value;
                BaseVertex a = ResolveSymmetryCorner(ends[0], mirrorOf);
                BaseVertex b = ResolveSymmetryCorner(ends[1], mirrorOf);
                if (a != null && b != null && a != b && !a.isIsolated && !b.isIsolated)
                {
                    BaseEdge e = BaseVertex.GetCommonEdge(a, b);
                    if (e != null)
                    {
                        old_new_edgeTable[entry.Key] = e;
                    }
                }
            }

            // Symmetry links and the mirrored smoothing.
            foreach (BaseVertex v in component.ar_Vertexs)
            {
                if (v == null || v.isIsolated || mirrorOf.ContainsKey(v))
                {
                    continue;
                }
                if (SymmetrySideOf(v, positiveSide) == 0)
                {
                    component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone = false;
                    component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter = true;
                    component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryVertexIndex = v.vertexIndexInArray;
                }
            }
            foreach (BaseVertex k in keptVertices)
            {
                if (k.isIsolated)
                {
                    continue;
                }
                BaseVertex m = (BaseVertex)mirrorOf[k];
                component.ar_VertexSymmetryInfos[k.vertexIndexInArray].symmetryNone = false;
                component.ar_VertexSymmetryInfos[k.vertexIndexInArray].symmetryCenter = false;
                component.ar_VertexSymmetryInfos[k.vertexIndexInArray].symmetryPositive = positiveSide;
                component.ar_VertexSymmetryInfos[k.vertexIndexInArray].symmetryVertexIndex = m.vertexIndexInArray;
                component.ar_VertexSymmetryInfos[m.vertexIndexInArray].symmetryNone = false;
                component.ar_VertexSymmetryInfos[m.vertexIndexInArray].symmetryCenter = false;
                component.ar_VertexSymmetryInfos[m.vertexIndexInArray].symmetryPositive = !positiveSide;
                component.ar_VertexSymmetryInfos[m.vertexIndexInArray].symmetryVertexIndex = k.vertexIndexInArray;
            }
            foreach (BaseVertex k in keptVertices)
            {
                if (!k.isIsolated)
                {
                    BaseVertex.SetSmoothingGroupOnSymmetryVertex(k);
                }
            }
        }

        /// <summary>
        /// v itself while it is still in the component, else one new vertex (made once) at v's
        /// recorded position.
        /// </summary>
        static BaseVertex ReviveSymmetryCorner(Component component, BaseVertex v, Hashtable posOf, Hashtable revived)
        {
            if (BaseVertex.ContainedInComponent(v))
            {
                return v;
            }
            if (revived.ContainsKey(v))
            {
                return (BaseVertex)revived[v];
            }
            Vertex nv = new Vertex(component);
            component.AddVertexIntoArray(nv);
            component.ar_VertexGeometryInfos[nv.vertexIndexInArray].vPos_XXX = (Vector3)posOf[v];
            revived[v] = nv;
            return nv;
        }

        /// <summary>
        /// A corner recorded by RebuildSymmetrySide: a surviving vertex, or a one-element array
        /// holding a kept vertex whose mirror is meant.
        /// </summary>
        static BaseVertex ResolveSymmetryCorner(object corner, Hashtable mirrorOf)
        {
            if (corner is object[])
            {
                return (BaseVertex)mirrorOf[((object[])corner)[0]];
            }
            return (BaseVertex)corner;
        }
    }
}
