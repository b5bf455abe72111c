namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Collections;
    using System.Drawing;
    using SlimDX;
    using SlimDX.Direct3D9;

    /// <summary>
    /// Methods of the designer's component that the modeling operations call: clearing the
    /// geometry, the screen region used by the picking tests, element visibility, borders and the
    /// vertices whose normals follow a move.
    /// </summary>
    public partial class Component : BaseComponent
    {
        #region Selection drawing state

        /// <summary>Colour of selected polygons as ARGB; the alpha of 100 lets the surface show through.</summary>
        public static int polygonSelectionColor = Color.FromArgb(100, Vertex.SelectedColor).ToArgb();

        /// <summary>Material selected polygons are drawn with; ModelDesigner replaces it when the selection colour changes.</summary>
        public static Material polygonSelectionMaterial = CreatePolygonSelectionMaterial(Color.FromArgb(polygonSelectionColor));

        /// <summary>Set to make the next edge draw set up the device state for edges again.</summary>
        public static bool DeviceDrawEdgeNotInitilized = true;

        /// <summary>Set when edges are drawn in the alternative colour scheme; ModelDesigner toggles it.</summary>
        public static bool EdgeColorSwitched;

        static Material CreatePolygonSelectionMaterial(Color color)
        {
            Material material = new Material();
            material.Diffuse = color;
            material.Ambient = material.Diffuse;
            material.Emissive = Color.Black;
            return material;
        }

        #endregion

        #region Clearing

        /// <summary>Removes every polygon, edge and vertex and updates the mesh; isolated vertices go too when clearISOVertexs is set.</summary>
        public void Clear(bool clearISOVertexs)
        {
            Clear(clearISOVertexs, true);
        }

        /// <summary>
        /// Removes every polygon, edge and vertex of the component. Isolated vertices are kept
        /// unless clearISOVertexs is set. The render mesh is rebuilt only when updateMesh is set,
        /// so a caller that builds new geometry at once can skip that step.
        /// </summary>
        public void Clear(bool clearISOVertexs, bool updateMesh)
        {
            ClearPolyArray();
            ClearEdgeArray();
            ClearVertexArray();
            if (clearISOVertexs)
                ClearISOVertexArray();
            if (this.borders != null)
                ClearBorderInfo();
            this.hasSelectedVertices = false;
            if (this.changeFlags != null)
            {
                this.changeFlags.geometryTransformed = true;
                this.changeFlags.subObjectSelectionChanged = true;
            }
            if (updateMesh)
                UpdateMesh();
        }

        #endregion

        #region Screen region and visibility

        /// <summary>
        /// The back-buffer area of the selected viewport in screen pixels. Polygon screen regions
        /// are clipped to it in the picking tests. The caller disposes it.
        /// </summary>
        public Region GetSceneRegion()
        {
            var presentTarget = modelDesigner.graphicWindow.selectedPresentTarget;
            return new Region(new Rectangle(0, 0, presentTarget.backBufferWidth, presentTarget.backBufferHeight));
        }

        /// <summary>Recomputes which faces are visible in the selected viewport from the current facing infos.</summary>
        public void UpdateElementVisible()
        {
            UpdateFaceVisibleStatus_ForSideThread(((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTargetIndex, false);
        }

        #endregion

        #region Borders

        /// <summary>
        /// Finds the open-edge loops of the component and stores them in borders. Each border
        /// holds its edges and vertices in walking order; a vertex where more than two open
        /// edges meet marks the border as branching; a selected edge selects its border, and each
        /// edge's modeling aid info holds its border.
        /// With selectionBorders, an edge between a selected and an unselected polygon counts as
        /// open too.
        /// </summary>
        public void BuildBorders(bool selectionBorders = false)
        {
            Func<Edge, bool> isOpen = e => Edge.IsOpenEdge(e) || (selectionBorders && BaseEdge.GetPolyA(e).selected != BaseEdge.GetPolyB(e).selected);
            if (this.borders == null)
                this.borders = new ArrayList();
            ClearBorderInfo();

            Hashtable used = new Hashtable();
            foreach (BaseEdge be in this.ar_Edges)
            {
                Edge start = be as Edge;
                if (start == null || used.ContainsKey(start) || !isOpen(start))
                    continue;

                Border border = new Border();
                BaseVertex first = BaseEdge.GetVertA(start);
                BaseVertex current = first;
                Edge edge = start;
                while (edge != null)
                {
                    used[edge] = true;
                    this.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].border = border;
                    border.selected |= edge.selected;
                    border.edges.Add(edge);
                    border.vertices.Add(current);
                    BaseVertex next = BaseEdge.GetVertA(edge) == current ? BaseEdge.GetVertB(edge) : BaseEdge.GetVertA(edge);
                    if (next == first)
                        break;

                    Edge nextEdge = null;
                    int openCount = 0;
                    foreach (BaseEdge ce in BaseVertex.GetEdgeArray(next))
                    {
                        Edge candidate = ce as Edge;
                        if (candidate == null || !isOpen(candidate))
                            continue;
                        openCount++;
                        if (candidate != edge && nextEdge == null && !used.ContainsKey(candidate))
                            nextEdge = candidate;
                    }
                    if (openCount > 2)
                        border.hasBranches = true;
                    if (nextEdge == null)
                        border.vertices.Add(next);
                    current = next;
                    edge = nextEdge;
                }
                this.borders.Add(border);
            }
        }

        #endregion

        #region Skinning

        public static void ComputeVertexSkinWeightFromNeighbouringVertices(BaseVertex vertex, ArrayList neighbours, Component component)
        {
            BaseVertex[] arr = new BaseVertex[neighbours == null ? 0 : neighbours.Count];
            if (neighbours != null)
                neighbours.CopyTo(arr);
            ComputeVertexSkinWeightFromNeighbouringVertices(vertex, arr, component);
        }

        /// <summary>
        /// Gives a new vertex the mean of its neighbours' bone weights: every neighbour counts
        /// equally, and ApplySkinWeight keeps the strongest bones and normalises them.
        /// </summary>
        public static void ComputeVertexSkinWeightFromNeighbouringVertices(BaseVertex vertex, BaseVertex[] neighbours, Component component)
        {
            if (vertex == null || component == null || component.ar_VertexSkinInfos == null || neighbours == null)
                return;
            ArrayList boneIndices = new ArrayList();
            ArrayList weights = new ArrayList();
            foreach (BaseVertex n in neighbours)
            {
                if (n == null || n.component == null || n.component.ar_VertexSkinInfos == null || n.vertexIndexInArray < 0 || n.vertexIndexInArray >= n.component.ar_VertexSkinInfos.Length)
                    continue;
                int[] frames = n.component.ar_VertexSkinInfos[n.vertexIndexInArray].blendingFrameIndices;
                float[] ws = n.component.ar_VertexSkinInfos[n.vertexIndexInArray].blendingWeights;
                if (frames == null || ws == null)
                    continue;
                for (int i = 0; i < frames.Length && i < ws.Length; i++)
                {
                    int at = boneIndices.IndexOf(frames[i]);
                    if (at < 0)
                    {
                        boneIndices.Add(frames[i]);
                        weights.Add(ws[i]);
                    }
                    else
                        weights[at] = (float)weights[at] + ws[i];
                }
            }
            BaseVertex.ApplySkinWeight(vertex, boneIndices, weights);
        }

        #endregion

        #region Ownership and caches

        /// <summary>True while a character holder lists this component among its components.</summary>
        public bool ContainedInCharacterHolder()
        {
            return this.characterHolder != null && this.characterHolder.components != null && this.characterHolder.components.Contains(this);
        }

        /// <summary>When set, subdivision-hidden edges stay selectable whatever the caller asks.</summary>
        public static bool AllowSubdEdgeSelection;

        /// <summary>The component is a retopology reference when its holder is one.</summary>
        public bool IsRetopoReference
        {
            get { return this.characterHolder != null && this.characterHolder.IsRetopoReference; }
        }

        /// <summary>The component is hidden for retopology when its holder is.</summary>
        public bool IsRetopoHidden
        {
            get { return this.characterHolder != null && this.characterHolder.IsRetopoHidden; }
        }

        /// <summary>
        /// Rebuilds the mesh so its material subsets and textures come again from the holder's
        /// material list (BuildMesh reads them), after materials or their textures were replaced.
        /// </summary>
        public void UpdateMeshMaterial()
        {
            UpdateMesh();
        }

        /// <summary>
        /// Forgets the split markers (splitVertex, splitEdge, splitPoly) that link elements to
        /// their source or mirror elements, unless clearingSubobjectMarkerDisabled keeps them.
        /// </summary>
        public void ClearSubObjectMarkers()
        {
            if (this.clearingSubobjectMarkerDisabled)
                return;
            foreach (BaseVertex v in this.ar_Vertexs)
                if (v is Vertex) ((Vertex)v).splitVertex = null;
            foreach (BaseEdge e in this.ar_Edges)
                if (e != null) this.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge = null;
            foreach (BasePolygon p in this.ar_Polys)
                if (p is Polygon) ((Polygon)p).splitPoly = null;
        }

        /// <summary>Drops the cubic cell containers of the polygons, so the next spatial query builds them again.</summary>
        public void ClearPolygonCubicCellContainer()
        {
            this.polygonCubicCellContainer = null;
            this.polygonCubicCellContainer2 = null;
        }

        #endregion

        #region Subdivision selection

        /// <summary>
        /// Copies the vertex selection weights of the base mesh onto the most subdivided mesh. The
        /// first vertices of every subdivision level map one to one onto the parent's vertices
        /// with the same index, so index i of the base is index i of the finer mesh.
        /// </summary>
        public static void SynclonizeSelection_BaseMeshComponentToSubMeshComponent(BaseComponent baseComponent, BaseComponent subComponent)
        {
            if (baseComponent == null || subComponent == null || baseComponent == subComponent)
                return;
            int n = Math.Min(baseComponent.ar_Vertexs.Length, subComponent.ar_Vertexs.Length);
            for (int i = 0; i < n; i++)
            {
                Vertex vBase = baseComponent.ar_Vertexs[i] as Vertex;
                Vertex vSub = subComponent.ar_Vertexs[i] as Vertex;
                if (vBase != null && vSub != null)
                    vSub.weight = vBase.weight;
            }
            if (subComponent is Component)
                ((Component)subComponent).OnItemSelectionChanged();
        }

        #endregion

        #region Lattice

        /// <summary>Moves every lattice control point bound to a mesh vertex onto that vertex's position.</summary>
        public static void UpdateLatticeVertexPositionsFromVertexPositions(Component component)
        {
            if (component == null || component.ar_LatticeVertexs == null)
                return;
            foreach (LatticeVertex lv in component.ar_LatticeVertexs)
            {
                if (lv == null || lv.vertex == null || lv.vertex.component == null)
                    continue;
                int i = lv.vertex.vertexIndexInArray;
                if (i > -1 && i < lv.vertex.component.ar_VertexGeometryInfos.Length)
                    lv.vPos = lv.vertex.component.ar_VertexGeometryInfos[i].vPos_XXX;
            }
        }

        /// <summary>
        /// Rest position of lattice point (x, y, z): the regular grid the lattice box was created
        /// with, centred on the origin, lattice_length along x, lattice_height along y and
        /// lattice_width along z.
        /// </summary>
        Vector3 LatticeRestPosition(int x, int y, int z)
        {
            int nx = Math.Max(1, this.ar_LatticeVertexs.GetLength(0) - 1);
            int ny = Math.Max(1, this.ar_LatticeVertexs.GetLength(1) - 1);
            int nz = Math.Max(1, this.ar_LatticeVertexs.GetLength(2) - 1);
            return new Vector3(-this.lattice_length / 2 + this.lattice_length * x / nx,
                               -this.lattice_height / 2 + this.lattice_height * y / ny,
                               -this.lattice_width / 2 + this.lattice_width * z / nz);
        }

        /// <summary>True when no lattice control point has left its rest grid position.</summary>
        public static bool IsAllLatticePointsAtOriginalPosition(Component component)
        {
            LatticeVertex[,,] lv = component.ar_LatticeVertexs;
            if (lv == null)
                return true;
            float tolerance = 1e-4f * Math.Max(1f, Math.Max(component.lattice_length, Math.Max(component.lattice_height, component.lattice_width)));
            for (int x = 0; x < lv.GetLength(0); x++)
                for (int y = 0; y < lv.GetLength(1); y++)
                    for (int z = 0; z < lv.GetLength(2); z++)
                        if (lv[x, y, z] != null && (lv[x, y, z].vPos - component.LatticeRestPosition(x, y, z)).Length() > tolerance)
                            return false;
            return true;
        }

        /// <summary>
        /// Puts every lattice control point back on its rest grid position. With moveBoundVertices
        /// the cage vertices bound to the points follow and the mesh is rebuilt.
        /// </summary>
        public void RestoreLatticeVertexPosition(bool moveBoundVertices)
        {
            LatticeVertex[,,] lv = this.ar_LatticeVertexs;
            if (lv == null)
                return;
            ArrayList moved = new ArrayList();
            for (int x = 0; x < lv.GetLength(0); x++)
                for (int y = 0; y < lv.GetLength(1); y++)
                    for (int z = 0; z < lv.GetLength(2); z++)
                    {
                        LatticeVertex p = lv[x, y, z];
                        if (p == null)
                            continue;
                        p.vPos = LatticeRestPosition(x, y, z);
                        if (moveBoundVertices && p.vertex != null && p.vertex.component == this && p.vertex.vertexIndexInArray > -1)
                        {
                            this.ar_VertexGeometryInfos[p.vertex.vertexIndexInArray].vPos_XXX = p.vPos;
                            moved.Add(p.vertex);
                        }
                    }
            if (moved.Count > 0)
                UpdateAfterDeforming(moved);
        }

        /// <summary>True when any lattice control point is hidden.</summary>
        public bool HasHiddenLatticeVerts
        {
            get
            {
                if (this.ar_LatticeVertexs == null)
                    return false;
                foreach (LatticeVertex lv in this.ar_LatticeVertexs)
                    if (lv != null && lv.hidden)
                        return true;
                return false;
            }
        }

        /// <summary>A snapshot of the lattice control point positions, indexed like ar_LatticeVertexs.</summary>
        public static Vector3[,,] RetrieveLatticeVerticesPositions(Component component)
        {
            LatticeVertex[,,] lv = component.ar_LatticeVertexs;
            if (lv == null)
                return null;
            Vector3[,,] positions = new Vector3[lv.GetLength(0), lv.GetLength(1), lv.GetLength(2)];
            for (int x = 0; x < lv.GetLength(0); x++)
                for (int y = 0; y < lv.GetLength(1); y++)
                    for (int z = 0; z < lv.GetLength(2); z++)
                        if (lv[x, y, z] != null)
                            positions[x, y, z] = lv[x, y, z].vPos;
            return positions;
        }

        #endregion

        #region Hidden state and border edges

        /// <summary>A vertex counts as hidden by polygons when it has polygons and all of them are hidden.</summary>
        public void UpdateVertexPolygonHiddenState()
        {
            foreach (BaseVertex v in this.ar_Vertexs)
            {
                if (v == null)
                    continue;
                ArrayList polys = BaseVertex.GetAllPolysFromSmoothGroups(v);
                bool allHidden = polys.Count > 0;
                foreach (BasePolygon p in polys)
                {
                    if (!p.hidden) { allHidden = false; break; }
                }
                v.polyHidden = allHidden;
            }
        }

        /// <summary>The edges of the given polygons that have exactly one of those polygons on their sides: the outline of the set.</summary>
        public static ArrayList GetBorderEdges(ArrayList polys)
        {
            ArrayList result = new ArrayList();
            Hashtable inSet = new Hashtable();
            foreach (BasePolygon p in polys)
                if (p != null) inSet[p] = true;
            Hashtable seen = new Hashtable();
            foreach (BasePolygon p in polys)
            {
                if (p == null)
                    continue;
                foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                {
                    if (e == null || seen.ContainsKey(e))
                        continue;
                    seen[e] = true;
                    BasePolygon a = BaseEdge.GetPolyA(e), b = BaseEdge.GetPolyB(e);
                    int count = (a != null && inSet.ContainsKey(a) ? 1 : 0) + (b != null && b != a && inSet.ContainsKey(b) ? 1 : 0);
                    if (count == 1)
                        result.Add(e);
                }
            }
            return result;
        }

        #endregion

        #region Normals

        /// <summary>
        /// The given vertices and every vertex sharing a polygon with one of them: moving a
        /// vertex changes the normals of its polygons and so of all their vertices.
        /// </summary>
        public static ArrayList GetNormalAffectedVerts(Component component, ArrayList verts)
        {
            ArrayList result = new ArrayList();
            Hashtable added = new Hashtable();
            foreach (BaseVertex v in verts)
            {
                if (v == null)
                    continue;
                if (!added.ContainsKey(v))
                {
                    added[v] = true;
                    result.Add(v);
                }
                if (v.component != component)
                    continue;
                foreach (BaseVertex adj in BaseVertex.GetAdjVertices_Polygon(v))
                {
                    if (adj != null && !added.ContainsKey(adj))
                    {
                        added[adj] = true;
                        result.Add(adj);
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
