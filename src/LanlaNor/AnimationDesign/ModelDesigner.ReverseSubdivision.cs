using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Reverse subdivision: turns an all-quad mesh made by one subdivision step back into its
    /// coarse mesh.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>Reverses one subdivision step and moves the kept vertices back to their coarse positions.</summary>
        private void ReverseSubdivision()
        {
            ReverseSubdivisionInternal(true);
        }

        /// <summary>Reverses one subdivision step, keeping the positions of the kept vertices.</summary>
        private void ReverseSubdivisionNoSmooth()
        {
            ReverseSubdivisionInternal(false);
        }

        // Vertex classes of a once subdivided mesh: each quad runs original, edge, face, edge.
        private const int RevSubdOriginal = 0, RevSubdEdge = 1, RevSubdFace = 2;

        /// <summary>
        /// For each selected editable all-quad mesh, classifies the vertices into original, edge
        /// and face points, replaces the quads around each face point by one polygon through the
        /// original points and deletes the rest. With smooth, each inner original point is moved
        /// by the inverse of the Catmull-Clark vertex rule. One undoable step.
        /// </summary>
        private void ReverseSubdivisionInternal(bool smooth)
        {
            if (UIProcessBlocked) return;
            ArrayList meshes = SelectedEditableMeshes();
            undoRedoManager.CreateTemperary("Reverse subdivision", null, meshes);
            bool changed = false;
            foreach (Component mesh in meshes)
            {
                ArrayList polys = VisiblePolygonsOf(mesh, false);
                if (polys.Count == 0 || polys.Count != mesh.totalNumPolys) continue;
                Hashtable classOf = null;
                for (int seedCorner = 0; seedCorner < 4 && classOf == null; seedCorner++)
                {
                    classOf = ClassifySubdividedVertices(polys, seedCorner);
                }
                if (classOf == null) continue;

                // Original point positions, moved back when smoothing.
                Hashtable newPos = new Hashtable();
                foreach (DictionaryEntry entry in classOf)
                {
                    Vertex o = (Vertex)entry.Key;
                    if ((int)entry.Value != RevSubdOriginal) continue;
                    Vector3 pos = mesh.ar_VertexGeometryInfos[o.vertexIndexInArray].vPos_XXX;
                    Edge[] edges = o.GetEdgeArray();
                    int n = edges.Length;
                    bool border = false;
                    Vector3 sumE = Vector3.Zero, sumF = Vector3.Zero;
                    foreach (Edge e in edges)
                    {
                        if (e.GetPolyA() == null || e.GetPolyB() == null) border = true;
                        Vertex ev = e.GetVertA() == o ? e.GetVertB() : e.GetVertA();
                        sumE += mesh.ar_VertexGeometryInfos[ev.vertexIndexInArray].vPos_XXX;
                    }
                    foreach (Polygon p in o.GetAllPolysFromSmoothGroups())
                    {
                        foreach (Vertex pv in p.GetVertexArray())
                        {
                            if (classOf[pv] != null && (int)classOf[pv] == RevSubdFace) sumF += mesh.ar_VertexGeometryInfos[pv.vertexIndexInArray].vPos_XXX;
                        }
                    }
                    // Inverse of P' = (Favg + 2 Ravg + (n - 3) P) / n with the edge points
                    // E = (P + Pnb + F1 + F2) / 4 solved for P.
                    if (smooth && !border && n > 3)
                    {
                        pos = (n * n * pos + sumF - 4f * sumE) * (1f / (n * (n - 3)));
                    }
                    newPos[o] = pos;
                }

                // One coarse polygon per face point, its corners in the order of the quads around it.
                ArrayList cornerLists = new ArrayList();
                foreach (DictionaryEntry entry in classOf)
                {
                    if ((int)entry.Value != RevSubdFace) continue;
                    Vertex f = (Vertex)entry.Key;
                    ArrayList quads = f.GetAllPolysFromSmoothGroups();
                    ArrayList corners = new ArrayList();
                    Polygon q = (Polygon)quads[0];
                    Vertex enter = null;
                    for (int step = 0; step < quads.Count && q != null; step++)
                    {
                        Vertex[] v = q.GetVertexArray();
                        int k = System.Array.IndexOf(v, f);
                        Vertex eA = v[(k + 1) % 4], o = v[(k + 2) % 4], eB = v[(k + 3) % 4];
                        if (enter == null) enter = eA;
                        Vertex leave = eA == enter ? eB : eA;
                        corners.Add(o);
                        enter = leave;
                        Polygon next = null;
                        foreach (Polygon p in quads)
                        {
                            if (p != q && System.Array.IndexOf(p.GetVertexArray(), leave) >= 0) next = p;
                        }
                        q = next;
                    }
                    // Leaving each quad through its trailing edge point keeps the corners in the
                    // winding of the quads.
                    if (corners.Count >= 3) cornerLists.Add(corners);
                }

                foreach (Polygon p in polys) p.selected = false;
                ArrayList created = new ArrayList();
                foreach (ArrayList corners in cornerLists)
                {
                    Polygon newPoly;
                    Util.CreatePolygon(mesh, corners, null, out newPoly);
                    if (newPoly != null) created.Add(newPoly);
                }
                foreach (Polygon p in polys) p.selected = true;
                Util.RemovePolygons(mesh, polys);
                foreach (DictionaryEntry entry in newPos)
                {
                    Vertex o = (Vertex)entry.Key;
                    mesh.ar_VertexGeometryInfos[o.vertexIndexInArray].vPos_XXX = (Vector3)entry.Value;
                }
                mesh.TidyUpSubobjectArrays();
                mesh.SynclonizeSelectionByPolygons();
                mesh.meshNotUpdated = true;
                mesh.UpdateMesh();
                mesh.changeFlags.transformed = true;
                changed = true;
            }
            if (changed) undoRedoManager.ConfirmTemperaryKey();
            else undoRedoManager.UnconfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Classifies the vertices of an all-quad mesh, starting with corner seedCorner of the
        /// first quad as an original point and spreading through neighbouring quads. Returns null
        /// when a polygon is no quad or the classes contradict each other.
        /// </summary>
        private static Hashtable ClassifySubdividedVertices(ArrayList polys, int seedCorner)
        {
            Hashtable classOf = new Hashtable();
            Hashtable done = new Hashtable();
            Queue queue = new Queue();
            Polygon seed = (Polygon)polys[0];
            if (seed.GetVertexArray().Length != 4) return null;
            classOf[seed.GetVertexArray()[seedCorner]] = RevSubdOriginal;
            queue.Enqueue(seed);
            done[seed] = true;
            while (queue.Count > 0)
            {
                Polygon p = (Polygon)queue.Dequeue();
                Vertex[] v = p.GetVertexArray();
                if (v.Length != 4) return null;
                int k = -1, cls = 0;
                for (int i = 0; i < 4 && k < 0; i++)
                {
                    if (classOf[v[i]] != null && (int)classOf[v[i]] != RevSubdEdge)
                    {
                        k = i;
                        cls = (int)classOf[v[i]];
                    }
                }
                if (k < 0) return null;
                int[] cycle = new int[] { cls, RevSubdEdge, cls == RevSubdOriginal ? RevSubdFace : RevSubdOriginal, RevSubdEdge };
                for (int i = 0; i < 4; i++)
                {
                    Vertex vi = v[(k + i) % 4];
                    if (classOf[vi] != null && (int)classOf[vi] != cycle[i]) return null;
                    classOf[vi] = cycle[i];
                }
                foreach (Vertex vi in v)
                {
                    foreach (Polygon np in vi.GetAllPolysFromSmoothGroups())
                    {
                        if (done.ContainsKey(np) || !polys.Contains(np)) continue;
                        // Only a quad sharing an edge has an original or face point known on it.
                        bool known = false;
                        foreach (Vertex nv in np.GetVertexArray())
                        {
                            if (classOf[nv] != null && (int)classOf[nv] != RevSubdEdge) known = true;
                        }
                        if (!known) continue;
                        done[np] = true;
                        queue.Enqueue(np);
                    }
                }
            }
            return done.Count == polys.Count ? classOf : null;
        }
    }
}
