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
        /// edges meet marks the border as branching.
        /// </summary>
        public void BuildBorders()
        {
            if (this.borders == null)
                this.borders = new ArrayList();
            this.borders.Clear();

            Hashtable used = new Hashtable();
            foreach (BaseEdge be in this.ar_Edges)
            {
                Edge start = be as Edge;
                if (start == null || used.ContainsKey(start) || !Edge.IsOpenEdge(start))
                    continue;

                Border border = new Border();
                BaseVertex first = BaseEdge.GetVertA(start);
                BaseVertex current = first;
                Edge edge = start;
                while (edge != null)
                {
                    used[edge] = true;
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
                        if (candidate == null || !Edge.IsOpenEdge(candidate))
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

        #region Lattice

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
