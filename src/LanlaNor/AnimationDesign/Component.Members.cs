/*
 * Holds the designer-side state of a mesh component and keeps it in step with the element arrays
 * of the base class. When an Expand*Array override grows the vertices, isolated vertices, edges or
 * polygons, the matching Fit* method resizes the parallel info arrays to the new slot count, so
 * the same index addresses an element and its infos. Selection changes go through
 * ApplySelectionOperator into the element flags or vertex weights. SelectVerticesOf then makes the
 * vertex weights follow the edges or polygons, and OnItemSelectionChanged recomputes
 * hasSelectedVertices and marks the change. Screen projection and world-position capture both read
 * the frame's combined matrix, and BuildVertexWorldPositionInfo must run before
 * ApplyVertexWorldPositionInfo for the latter to do anything.
 */
namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Drawing;
    using SlimDX;
    using SlimDX.Direct3D9;

    /// <summary>
    /// Fields and derived state of the designer's component that its parts and the modeling
    /// operations use: owner links, the per-element info arrays of faces, screen positions and
    /// culling, subdivision data, lattice data and the vertex colour settings.
    /// </summary>
    public partial class Component : BaseComponent
    {
        #region Owner, instance and state

        /// <summary>The designer's holder of this component (the base field typed as CharacterHolder).</summary>
        public new CharacterHolder characterHolder
        {
            // The cast uses as, so a base holder of another type reads as null here instead of
            // throwing.
            get { return base.characterHolder as CharacterHolder; }
            // Writes straight into the base field, so reading back returns the same holder object.
            set { base.characterHolder = value; }
        }

        /// <summary>Designer set directly on components that belong to no holder yet.</summary>
        public ModelDesigner modelDesignerLocal;

        /// <summary>The designer working on this component: the one set locally, else the holder's.</summary>
        public ModelDesigner modelDesigner
        {
            get
            {
                // A locally set designer wins over the holder's, even when the component also has
                // a holder.
                if (this.modelDesignerLocal != null) return this.modelDesignerLocal;
                // Null when there is neither a local designer nor a holder.
                return this.characterHolder != null ? this.characterHolder.modelDesigner : null;
            }
        }

        /// <summary>A component is disabled while a subdivision level made from it stands in for it.</summary>
        public bool Disabled
        {
            // Derived, not stored: the component becomes enabled again as soon as
            // subdivisionComponent is set back to null.
            get { return this.subdivisionComponent != null; }
        }

        /// <summary>
        /// Only the component's own flag; its vertices, edges and polygons are untouched until
        /// SynclonizeSelectionByComponent copies the flag down to them.
        /// </summary>
        public bool Selected
        {
            get { return this.selected; }
            set { this.selected = value; }
        }

        public bool Freezed
        {
            get { return this.freezed; }
            set { this.freezed = value; }
        }

        /// <summary>The component this instance shows, or null when it is no instance.</summary>
        public Component instanceSourceComponent;
        /// <summary>
        /// Typed as the base class for callers that work on BaseComponent; null when this is no
        /// instance.
        /// </summary>
        public BaseComponent instanceSourceBaseComponent
        {
            get { return this.instanceSourceComponent; }
        }
        public bool IsInstance
        {
            // Derived from instanceSourceComponent, so clearing that field turns the component
            // back into an ordinary one.
            get { return this.instanceSourceComponent != null; }
        }
        /// <summary>World matrix of the instance relative to its source.</summary>
        public Matrix matWorldFromInstanceSource = Matrix.Identity;
        /// <summary>Source vertex/edge -> InstanceVertex/InstanceEdge of this instance.</summary>
        public Hashtable vertex_instanceVertex_table = new Hashtable();
        /// <summary>
        /// Same role as the vertex table, keyed by source edge.
        /// </summary>
        public Hashtable edge_instanceEdge_table = new Hashtable();

        public bool CharacterSelected
        {
            // False when the component has no holder, whatever the holder flag would be.
            get { return this.characterHolder != null && this.characterHolder.Selected; }
        }

        /// <summary>True when any polygon of the component is hidden.</summary>
        public bool hasItemsHidden
        {
            // Linear scan over the polygon slots that stops at the first hidden polygon, so the
            // cost grows with the polygon count on each read.
            get
            {
                for (int i = 0; i < this.ar_Polys.Length; i++)
                {
                    // Null slots are skipped, as polygon slots can be empty.
                    if (this.ar_Polys[i] != null && this.ar_Polys[i].hidden) return true;
                }
                return false;
            }
        }

        public int numVertexs
        {
            // Reads the base total, not ar_Vertexs.Length; the vertex array holds null slots that
            // every loop here skips, so the two can differ.
            get { return this.totalNumVertexs; }
        }

        /// <summary>General purpose mark used by operations while they collect components.</summary>
        public bool generalFlag;
        public bool meshNotUpdated;
        public bool clearingSubobjectMarkerDisabled;
        public bool uvSeamInfoSet;
        public bool uvmapingSelected;
        public bool vertexAdvancePerformed;
        /// <summary>Subdivision level to apply once the component is set up; 0 for none.</summary>
        public int subDivisionLevelInWait;

        #endregion

        #region Faces

        /// <summary>
        /// These per-vertex arrays start empty and are brought to ar_Vertexs.Length by
        /// FitVertexArrays.
        /// </summary>
        public VertexFaceInfo[] ar_VertexFaceInfos = new VertexFaceInfo[0];
        public EdgeFaceInfo[] ar_EdgeFaceInfos = new EdgeFaceInfo[0];
        public VertexFaceEdgeInfo[] ar_VertexFaceEdgeInfos = new VertexFaceEdgeInfo[0];
        public VertexGeoSymmetryInfo[] ar_VertexGeoSymmetryInfos = new VertexGeoSymmetryInfo[0];
        /// <summary>
        /// The isolated-vertex counterpart, sized by FitISOVertexArrays instead.
        /// </summary>
        public VertexGeoSymmetryInfo[] ar_ISOVertexGeoSymmetryInfos = new VertexGeoSymmetryInfo[0];
        /// <summary>
        /// Starts null and, unlike the arrays above, is resized by FitPolyArrays only once
        /// something has allocated it.
        /// </summary>
        public PolygonRegionInfo[] ar_PolygonRegionInfos;
        /// <summary>Faces (Face) and face edges (FaceEdge) of the component.</summary>
        public ArrayList faces = new ArrayList();
        public ArrayList faceEdges = new ArrayList();
        public ArrayList faces_XXX;
        public ArrayList faceEdges_XXX;
        // Flattened face edge links: per vertex count and list, internal and outer edges.
        public int[] vertexFaceEdges;
        /// <summary>
        /// Per-vertex face edge counts, stored as short.
        /// </summary>
        public short[] vertexNumFaceEdges;
        public int[] internalFaceEdges;
        public int[] outerFaceEdges;
        public FaceNormalInfo[] faceNormalInfos;
        /// <summary>ModelDesigner.FaceCutPointHolder items of a running cut.</summary>
        public ArrayList faceCutPointHolders;
        public Vertex[] verts;
        public int numVertexsXXXTemp;
        public int numPolysXXXTemp;
        public OrderablePartitioner<Tuple<int, int>> floatingPartitioner;
        public OrderablePartitioner<Tuple<int, int>> facesPartitioner;
        public CubicCellContainer polygonCubicCellContainer;
        public CubicCellContainer polygonCubicCellContainer2;
        /// <summary>Shadow volumes built for the component.</summary>
        public ArrayList shadowVolumnes;

        #endregion

        #region Screen positions and culling (four present targets)

        /// <summary>
        /// One array per axis and per present target, index 0 to 3; UpdateVertexScreenPositionInfo
        /// picks the set by the target's index, which caps it at four targets.
        /// </summary>
        public float[] ar_VertexScrPresentInfosScrX0 = new float[0], ar_VertexScrPresentInfosScrX1 = new float[0], ar_VertexScrPresentInfosScrX2 = new float[0], ar_VertexScrPresentInfosScrX3 = new float[0];
        public float[] ar_VertexScrPresentInfosScrY0 = new float[0], ar_VertexScrPresentInfosScrY1 = new float[0], ar_VertexScrPresentInfosScrY2 = new float[0], ar_VertexScrPresentInfosScrY3 = new float[0];
        public float[] ar_VertexScrPresentInfosScrZ0 = new float[0], ar_VertexScrPresentInfosScrZ1 = new float[0], ar_VertexScrPresentInfosScrZ2 = new float[0], ar_VertexScrPresentInfosScrZ3 = new float[0];
        /// <summary>
        /// Isolated-vertex screen positions, laid out like the vertex arrays and sized by
        /// FitISOVertexArrays.
        /// </summary>
        public float[] ar_ISOVertexScrPresentInfosScrX0 = new float[0], ar_ISOVertexScrPresentInfosScrX1 = new float[0], ar_ISOVertexScrPresentInfosScrX2 = new float[0], ar_ISOVertexScrPresentInfosScrX3 = new float[0];
        public float[] ar_ISOVertexScrPresentInfosScrY0 = new float[0], ar_ISOVertexScrPresentInfosScrY1 = new float[0], ar_ISOVertexScrPresentInfosScrY2 = new float[0], ar_ISOVertexScrPresentInfosScrY3 = new float[0];
        public float[] ar_ISOVertexScrPresentInfosScrZ0 = new float[0], ar_ISOVertexScrPresentInfosScrZ1 = new float[0], ar_ISOVertexScrPresentInfosScrZ2 = new float[0], ar_ISOVertexScrPresentInfosScrZ3 = new float[0];
        // Scaled copies of one target's screen positions (thumbnail rendering).
        public float[] ar_VertexScrPresentInfosScrX, ar_VertexScrPresentInfosScrY, ar_VertexScrPresentInfosScrZ;
        public float[] ar_ISOVertexScrPresentInfosScrX, ar_ISOVertexScrPresentInfosScrY, ar_ISOVertexScrPresentInfosScrZ;
        public PointF[] ar_EdgeScrPresentStartPoint;
        public PointF[] ar_EdgeScrPresentEndPoint;
        public EdgeScrPresentInfo[] ar_EdgeScrPresentInfos = new EdgeScrPresentInfo[0];

        /// <summary>
        /// Per-target cull flags; the Fit* methods resize the vertex, isolated-vertex, edge and
        /// polygon sets with their element arrays, new slots reading false.
        /// </summary>
        public bool[] ar_VertexCullInfos0 = new bool[0], ar_VertexCullInfos1 = new bool[0], ar_VertexCullInfos2 = new bool[0], ar_VertexCullInfos3 = new bool[0];
        public bool[] ar_ISOVertexCullInfos0 = new bool[0], ar_ISOVertexCullInfos1 = new bool[0], ar_ISOVertexCullInfos2 = new bool[0], ar_ISOVertexCullInfos3 = new bool[0];
        public bool[] ar_EdgeCullInfos0 = new bool[0], ar_EdgeCullInfos1 = new bool[0], ar_EdgeCullInfos2 = new bool[0], ar_EdgeCullInfos3 = new bool[0];
        public bool[] ar_PolygonCullInfos0 = new bool[0], ar_PolygonCullInfos1 = new bool[0], ar_PolygonCullInfos2 = new bool[0], ar_PolygonCullInfos3 = new bool[0];

        /// <summary>Corners of the bounding box and their screen positions.</summary>
        public Vector3[] boundingPoints = new Vector3[8];
        /// <summary>
        /// Filled in the same corner order as boundingPoints.
        /// </summary>
        public Vector3[] boundingPointsSCR = new Vector3[8];
        public bool allBoundingPointsInView;
        public bool allBoundingPointsNotInView;

        // Vertex counts rendered per pass: [0] all, [1] selected, [2] highlighted.
        public int[] arNumRenderVertices = new int[4];
        /// <summary>
        /// Same layout as arNumRenderVertices for isolated vertices and for the UV view.
        /// </summary>
        public int[] arNumRenderVerticesIso = new int[4];
        public int[] arNumRenderVerticesUV = new int[4];
        public int numRenderVertices;
        public int numRenderVerticesIso;
        public int numRenderVerticesUV;

        /// <summary>Painting: pixel point container -> pixel vertices inside the brush circle.</summary>
        public Hashtable pixelPointContainer_insidePaintCirclePixelVerts_table;

        #endregion

        #region Subdivision

        public Vertex.SubdivisionInfo.CreaseInfo[] vertexSubdivisionInfosCreaseInfo;
        public float[] vertexSubdivisionInfosCreaseWeight;
        public float[] vertexSubdivisionInfosEdgeDividePos;
        public float[] vertexSubdivisionInfosAdjSmoothWeight;
        public int[] vertexSubdivisionInfosNumberCreaseEdges;
        public bool[] vertexSubdivisionInfosHasOpenEdges;
        public bool[] vertexSubdivisionInfosIsBetweenCreaseVertices;
        public bool[] vertexSubdivisionInfosHasAdjCreaseEdges;
        public bool[] vertexSubdivisionInfosSubdivisionInfoUpdateFlag;
        public bool[] edgeSubdivisionInfosSubdivisionInfoUpdateFlag;
        public bool[] polySubdivisionInfosSubdivisionInfoUpdateFlag;
        public Vector3[] vertexSubdSmoothingValues;

        #endregion

        #region Vertex colours (curvature and ambient occlusion)

        public float[] vertexCurvatures;
        public float[] vertexAOs;
        public float vertexAOScale = 1f;
        public float vertexCurvatureMapScale = 1f;
        public bool vertexCurvatureColorContrastEnabled;
        public bool vertexCurvatureColorIncludeAO;
        public bool vertexAOColorIncludeCurvature;
        public bool vertexAOColorDarker;
        public bool vertexColorIncludeCurvature;
        public bool vertexColorIncludeAO;
        public Color vertexCurvatureConvexColor = Color.White;
        public Color vertexCurvatureConcaveColor = Color.Black;
        public Color vertexCurvatureFlatColor = Color.Gray;

        #endregion

        #region Lattice

        public LatticeVertex[,,] ar_LatticeVertexs;
        public float lattice_width;
        public float lattice_length;
        public float lattice_height;
        /// <summary>LatticeDeformContent items, one per deformed character.</summary>
        public ArrayList latticeDeformContents;
        public CustomVertex.PositionColored[,][] latticeLinevertsX;
        public CustomVertex.PositionColored[,][] latticeLinevertsY;
        public CustomVertex.PositionColored[,][] latticeLinevertsZ;
        public short[] lineIndicesX;
        public short[] lineIndicesY;
        public short[] lineIndicesZ;
        public CustomVertex.TransformedColored[] renderVertices_Lattice;
        public int[] renderVerticesIndices_Lattice;
        public bool latticeRenderBlocked;

        public bool IsLatticeObject
        {
            // A lattice needs at least one lattice point; a null or empty lattice array both read
            // false.
            get { return this.ar_LatticeVertexs != null && this.ar_LatticeVertexs.Length > 0; }
        }

        #endregion

        #region Edge rendering data

        /// <summary>Screen-space vertices the edge index lists below point into.</summary>
        public CustomVertex.PositionColored[] vertsPositionColored;
        public short[] renderEdgeIndicesShort;
        // Edge index lists per edge kind, 16-bit and 32-bit, with their edge counts.
        public short[] renderHardEdgeIndices, renderHardEdgeIndices2, renderOpenEdgeIndices, renderUVSeamEdgeIndices, renderSubdEdgeIndices, renderEdgeIndicesSelected;
        public int[] renderHardEdgeIndicesInt, renderHardEdgeIndicesInt2, renderOpenEdgeIndicesInt, renderUVSeamEdgeIndicesInt, renderSubdEdgeIndicesInt, renderEdgeIndicesSelectedInt;
        public int numRenderHardEdges, numRenderHardEdges2, numRenderOpenEdges, numRenderUVSeamEdges, numRenderSubdEdges, numRenderEdgesSelected;
        // Edge counts last put into the index buffers, one per present target.
        public int[] numRenderHardEdgesRendereds = new int[4], numRenderHardEdges2Rendereds = new int[4], numRenderOpenEdgesRendereds = new int[4],
            numRenderUVSeamEdgesRendereds = new int[4], numRenderSubdEdgesRendereds = new int[4], numRenderEdgesSelectedRendereds = new int[4];
        // Index buffers per present target, 16-bit and 32-bit.
        public IndexBuffer[] renderEdgeIndicesShortIBs_Hard = new IndexBuffer[4], renderEdgeIndicesShortIBs_Hard2 = new IndexBuffer[4], renderEdgeIndicesShortIBs_Open = new IndexBuffer[4],
            renderEdgeIndicesShortIBs_UVSeam = new IndexBuffer[4], renderEdgeIndicesShortIBs_Subd = new IndexBuffer[4], renderEdgeIndicesShortIBs_Selected = new IndexBuffer[4];
        public IndexBuffer[] renderEdgeIndicesIntIBs_Hard = new IndexBuffer[4], renderEdgeIndicesIntIBs_Hard2 = new IndexBuffer[4], renderEdgeIndicesIntIBs_Open = new IndexBuffer[4],
            renderEdgeIndicesIntIBs_UVSeam = new IndexBuffer[4], renderEdgeIndicesIntIBs_Subd = new IndexBuffer[4], renderEdgeIndicesIntIBs_Selected = new IndexBuffer[4];
        public bool useBufferedRendering;
        public bool hideSubDevisionEdge;
        public bool showUVSeam;

        /// <summary>
        /// Per-target camera-facing flags, resized by the same Fit* methods as the cull flags.
        /// </summary>
        public bool[] ar_PolygonCameraFacingInfos0 = new bool[0], ar_PolygonCameraFacingInfos1 = new bool[0], ar_PolygonCameraFacingInfos2 = new bool[0], ar_PolygonCameraFacingInfos3 = new bool[0];
        public bool[] ar_EdgeCameraFacingInfos0 = new bool[0], ar_EdgeCameraFacingInfos1 = new bool[0], ar_EdgeCameraFacingInfos2 = new bool[0], ar_EdgeCameraFacingInfos3 = new bool[0];
        public bool[] ar_VertexCameraFacingInfos0 = new bool[0], ar_VertexCameraFacingInfos1 = new bool[0], ar_VertexCameraFacingInfos2 = new bool[0], ar_VertexCameraFacingInfos3 = new bool[0];
        /// <summary>Guards the polygon screen regions while threads build them.</summary>
        private readonly object polyRegionLock = new object();
        /// <summary>Below this many items the per-element loops run on one thread.</summary>
        private const int _minMultiThreadingItemCount = 1000;
        /// <summary>Hit point of the last ray test against this component, or null.</summary>
        public ReferenceVector3 rayIntersetPoint;

        #endregion

        #region Mesh update

        /// <summary>
        /// Resolves the window through modelDesigner, so it follows the local designer first and
        /// the holder's designer second.
        /// </summary>
        private AbstractGraphicWindow OwnGraphicWindow
        {
            get
            {
                // A designer without a graphic window falls through to the holder's character.
                if (this.modelDesigner != null && this.modelDesigner.graphicWindow != null) return this.modelDesigner.graphicWindow;
                // Null when neither path gives a window, so callers must cope with no window.
                return (this.characterHolder != null && this.characterHolder.character != null) ? this.characterHolder.character.graphicWindow : null;
            }
        }

        /// <summary>Rebuilds the mesh with the designer's graphic window.</summary>
        public void UpdateMesh()
        {
            // Passes whatever OwnGraphicWindow resolves, which may be null.
            UpdateMesh(OwnGraphicWindow);
        }

        /// <summary>Rebuilds the mesh with the designer's graphic window, keeping custom normals.</summary>
        public void UpdateMeshWithCustomNormalsMaintained()
        {
            UpdateMeshWithCustomNormalsMaintained(OwnGraphicWindow);
        }

        #endregion

        #region Element selection
        // A vertex counts as selected at weight 1 (its soft-selection weight), edges and polygons by
        // their selected flag.

        private static bool IsVertexSelected(BaseVertex v)
        {
            // Only an exact weight of 1 counts, so a soft-selected vertex at 0.5 reads as
            // unselected; a BaseVertex that is not a Vertex never counts.
            return v is Vertex && ((Vertex)v).weight == 1f;
        }

        private static void SetVertexSelected(BaseVertex v, bool selected)
        {
            // Unselecting writes weight 0, dropping any soft-selection weight; vertices of other
            // kinds are left alone.
            if (v is Vertex) ((Vertex)v).weight = selected ? 1f : 0f;
        }

        /// <summary>Whether an item is selected after applying op to its current state; inList tells whether op's items contain it.</summary>
        internal static bool ApplySelectionOperator(bool current, bool inList, ModelDesigner.SelectionOperator op)
        {
            // Example: toggle with current true and inList true gives false; exclude with current
            // true and inList false gives true, so items outside the list keep their state.
            switch (op)
            {
                // Replace ignores the current state, so every item outside the list ends
                // unselected.
                case ModelDesigner.SelectionOperator.replace: return inList;
                case ModelDesigner.SelectionOperator.exclude:
                case ModelDesigner.SelectionOperator.SelectoinOp_Reduce: return current && !inList;
                case ModelDesigner.SelectionOperator.toggle: return inList ? !current : current;
                // Every operator not listed above adds: the result is the union of the old state
                // and the list.
                default: return current || inList;
            }
        }

        private void OnItemSelectionChanged()
        {
            // Recomputed from scratch on each call by scanning the slots until the first selected
            // vertex.
            this.hasSelectedVertices = false;
            foreach (BaseVertex v in this.ar_Vertexs)
            {
                if (v != null && IsVertexSelected(v)) { this.hasSelectedVertices = true; break; }
            }
            // With no changeFlags only hasSelectedVertices is refreshed.
            if (this.changeFlags != null) this.changeFlags.subObjectSelectionChanged = true;
        }

        /// <summary>Unselects every vertex, edge and polygon of the component.</summary>
        public void ClearItemSelection()
        {
            // Null slots are skipped in all three arrays; the flag refresh runs once at the end.
            foreach (BaseVertex v in this.ar_Vertexs) if (v != null) SetVertexSelected(v, false);
            foreach (BaseEdge e in this.ar_Edges) if (e != null) e.selected = false;
            foreach (BasePolygon p in this.ar_Polys) if (p != null) p.selected = false;
            OnItemSelectionChanged();
        }

        /// <summary>Applies op with the given vertices to the vertex selection.</summary>
        public void MergeVertexSelection(ArrayList vertices, ModelDesigner.SelectionOperator op)
        {
            // The Hashtable serves as a set for constant-time lookups; duplicate and null entries
            // in the input collapse or are dropped.
            Hashtable inList = new Hashtable();
            if (vertices != null) foreach (object o in vertices) if (o != null) inList[o] = true;
            foreach (BaseVertex v in this.ar_Vertexs)
            {
                // Every vertex is visited, not only the listed ones, so replace can unselect
                // vertices outside the list.
                if (v != null) SetVertexSelected(v, ApplySelectionOperator(IsVertexSelected(v), inList.ContainsKey(v), op));
            }
            OnItemSelectionChanged();
        }

        /// <summary>Applies op with the given edges to the edge selection.</summary>
        public void MergeEdgeSelection(ArrayList edges, ModelDesigner.SelectionOperator op)
        {
            Hashtable inList = new Hashtable();
            if (edges != null) foreach (object o in edges) if (o != null) inList[o] = true;
            foreach (BaseEdge e in this.ar_Edges)
            {
                if (e != null) e.selected = ApplySelectionOperator(e.selected, inList.ContainsKey(e), op);
            }
            // The vertex selection is then rebuilt from all edges, so vertices selected on their
            // own before the call end unselected unless an edge holds them.
            SelectVerticesOf(this.ar_Edges);
            OnItemSelectionChanged();
        }

        /// <summary>Applies op with the given polygons to the polygon selection.</summary>
        public void MergePolygonSelection(ArrayList polygons, ModelDesigner.SelectionOperator op)
        {
            Hashtable inList = new Hashtable();
            if (polygons != null) foreach (object o in polygons) if (o != null) inList[o] = true;
            foreach (BasePolygon p in this.ar_Polys)
            {
                if (p != null) p.selected = ApplySelectionOperator(p.selected, inList.ContainsKey(p), op);
            }
            // As for edges: the vertices are rebuilt from the polygon selection after the merge.
            SelectVerticesOf(this.ar_Polys);
            OnItemSelectionChanged();
        }

        /// <summary>
        /// The vertices follow a polygon or edge selection, so the transform (which moves the
        /// selected vertices) takes what was picked.
        /// </summary>
        private void SelectVerticesOf(IEnumerable items)
        {
            // Unselects all vertices first, so after the call exactly the vertices of selected
            // items are selected.
            foreach (BaseVertex v in this.ar_Vertexs) if (v != null) SetVertexSelected(v, false);
            foreach (object o in items)
            {
                // Items may mix polygons and edges; anything else in the sequence is skipped.
                if (o is BasePolygon && ((BasePolygon)o).selected)
                {
                    // Every vertex of a selected polygon goes to weight 1, including vertices
                    // shared with unselected polygons.
                    foreach (BaseVertex v in BasePolygon.GetVertexArray((BasePolygon)o)) SetVertexSelected(v, true);
                }
                else if (o is BaseEdge && ((BaseEdge)o).selected)
                {
                    SetVertexSelected(BaseEdge.GetVertA((BaseEdge)o), true);
                    SetVertexSelected(BaseEdge.GetVertB((BaseEdge)o), true);
                }
            }
        }

        /// <summary>Vertices and polygons follow the edges: a vertex of a selected edge is selected, a polygon with all edges selected is selected.</summary>
        public void SynclonizeSelectionByEdges()
        {
            // Vertices are taken from the edges before the polygons are derived, so they reflect
            // the edge state alone.
            SelectVerticesOf(this.ar_Edges);
            foreach (BasePolygon p in this.ar_Polys)
            {
                if (p == null) continue;
                bool all = true;
                // The loop stops at the first unselected edge; a polygon with an empty edge array
                // keeps all true and ends selected.
                foreach (BaseEdge e in BasePolygon.GetEdgeArray(p)) if (!e.selected) { all = false; break; }
                p.selected = all;
            }
            OnItemSelectionChanged();
        }

        /// <summary>Edges and vertices follow the polygons: those of a selected polygon are selected.</summary>
        public void SynclonizeSelectionByPolygons()
        {
            // All edges are cleared first, so an edge lying only on unselected polygons ends
            // unselected.
            foreach (BaseEdge e in this.ar_Edges) if (e != null) e.selected = false;
            foreach (BasePolygon p in this.ar_Polys)
            {
                if (p == null || !p.selected) continue;
                // An edge shared by a selected and an unselected polygon is selected, as any
                // selected polygon sets it.
                foreach (BaseEdge e in BasePolygon.GetEdgeArray(p)) e.selected = true;
            }
            // Vertices are rebuilt from the polygons last, after edges and polygons are settled.
            SelectVerticesOf(this.ar_Polys);
            OnItemSelectionChanged();
        }

        /// <summary>Edges and polygons follow the vertices: an edge or polygon with all its vertices selected is selected.</summary>
        public void SynclonizeSelectionByVertices()
        {
            foreach (BaseEdge e in this.ar_Edges)
            {
                // An edge is selected only when both end vertices are at weight 1; one
                // soft-selected end leaves it unselected.
                if (e != null) e.selected = IsVertexSelected(BaseEdge.GetVertA(e)) && IsVertexSelected(BaseEdge.GetVertB(e));
            }
            foreach (BasePolygon p in this.ar_Polys)
            {
                if (p == null) continue;
                bool all = true;
                // Same all-or-nothing rule for polygons, stopping at the first vertex that is not
                // at weight 1.
                foreach (BaseVertex v in BasePolygon.GetVertexArray(p)) if (!IsVertexSelected(v)) { all = false; break; }
                p.selected = all;
            }
            OnItemSelectionChanged();
        }

        /// <summary>Every element takes the selection state of the component itself.</summary>
        public void SynclonizeSelectionByComponent()
        {
            // Read once so every element gets the same state.
            bool sel = this.selected;
            foreach (BaseVertex v in this.ar_Vertexs) if (v != null) SetVertexSelected(v, sel);
            foreach (BaseEdge e in this.ar_Edges) if (e != null) e.selected = sel;
            foreach (BasePolygon p in this.ar_Polys) if (p != null) p.selected = sel;
            OnItemSelectionChanged();
        }

        #endregion

        #region Per-element arrays kept as long as the element arrays

        /// <summary>
        /// A null array gives a new one of that length; otherwise Array.Resize keeps the items up
        /// to the shorter length. Example: length 3 to 5 keeps three items and adds two defaults
        /// (null, false or 0), while 5 to 2 drops the last three.
        /// </summary>
        private static T[] Fit<T>(T[] array, int length)
        {
            if (array == null) return new T[length];
            // Resize puts a new array into the local reference, so the caller must assign the
            // result; at equal length the same instance comes back.
            if (array.Length != length) Array.Resize(ref array, length);
            return array;
        }

        private static T[] FitIfSet<T>(T[] array, int length)
        {
            // Arrays that were never allocated stay null instead of being created.
            return array == null ? null : Fit(array, length);
        }

        /// <summary>Brings every per-vertex info array to the length of ar_Vertexs.</summary>
        private void FitVertexArrays()
        {
            // n counts slots, null ones included, so the per-vertex arrays stay indexable by any
            // vertexIndexInArray.
            int n = this.ar_Vertexs.Length;
            ar_VertexSkinInfos = Fit(ar_VertexSkinInfos, n);
            ar_VertexAttachingGroupMiscInfos = Fit(ar_VertexAttachingGroupMiscInfos, n);
            ar_VertexRenderingInfos = Fit(ar_VertexRenderingInfos, n);
            ar_VertexModelingAidInfos = Fit(ar_VertexModelingAidInfos, n);
            ar_VertexFaceInfos = Fit(ar_VertexFaceInfos, n);
            ar_VertexFaceEdgeInfos = Fit(ar_VertexFaceEdgeInfos, n);
            ar_VertexGeoSymmetryInfos = Fit(ar_VertexGeoSymmetryInfos, n);
            ar_VertexScrPresentInfosScrX0 = Fit(ar_VertexScrPresentInfosScrX0, n); ar_VertexScrPresentInfosScrX1 = Fit(ar_VertexScrPresentInfosScrX1, n);
            ar_VertexScrPresentInfosScrX2 = Fit(ar_VertexScrPresentInfosScrX2, n); ar_VertexScrPresentInfosScrX3 = Fit(ar_VertexScrPresentInfosScrX3, n);
            ar_VertexScrPresentInfosScrY0 = Fit(ar_VertexScrPresentInfosScrY0, n); ar_VertexScrPresentInfosScrY1 = Fit(ar_VertexScrPresentInfosScrY1, n);
            ar_VertexScrPresentInfosScrY2 = Fit(ar_VertexScrPresentInfosScrY2, n); ar_VertexScrPresentInfosScrY3 = Fit(ar_VertexScrPresentInfosScrY3, n);
            ar_VertexScrPresentInfosScrZ0 = Fit(ar_VertexScrPresentInfosScrZ0, n); ar_VertexScrPresentInfosScrZ1 = Fit(ar_VertexScrPresentInfosScrZ1, n);
            ar_VertexScrPresentInfosScrZ2 = Fit(ar_VertexScrPresentInfosScrZ2, n); ar_VertexScrPresentInfosScrZ3 = Fit(ar_VertexScrPresentInfosScrZ3, n);
            ar_VertexCullInfos0 = Fit(ar_VertexCullInfos0, n); ar_VertexCullInfos1 = Fit(ar_VertexCullInfos1, n);
            ar_VertexCullInfos2 = Fit(ar_VertexCullInfos2, n); ar_VertexCullInfos3 = Fit(ar_VertexCullInfos3, n);
            ar_VertexCameraFacingInfos0 = Fit(ar_VertexCameraFacingInfos0, n); ar_VertexCameraFacingInfos1 = Fit(ar_VertexCameraFacingInfos1, n);
            ar_VertexCameraFacingInfos2 = Fit(ar_VertexCameraFacingInfos2, n); ar_VertexCameraFacingInfos3 = Fit(ar_VertexCameraFacingInfos3, n);
            // Only resized when already present, as FitIfSet leaves a null array null.
            ar_SubobjectMiscInfo_Vertex = FitIfSet(ar_SubobjectMiscInfo_Vertex, n);
        }

        private void FitISOVertexArrays()
        {
            // Sized by the isolated-vertex slot count, which is separate from the vertex count.
            int n = this.ar_ISOVertexs.Length;
            ar_ISOVertexModelingAidInfos = Fit(ar_ISOVertexModelingAidInfos, n);
            ar_ISOVertexGeoSymmetryInfos = Fit(ar_ISOVertexGeoSymmetryInfos, n);
            ar_ISOVertexScrPresentInfosScrX0 = Fit(ar_ISOVertexScrPresentInfosScrX0, n); ar_ISOVertexScrPresentInfosScrX1 = Fit(ar_ISOVertexScrPresentInfosScrX1, n);
            ar_ISOVertexScrPresentInfosScrX2 = Fit(ar_ISOVertexScrPresentInfosScrX2, n); ar_ISOVertexScrPresentInfosScrX3 = Fit(ar_ISOVertexScrPresentInfosScrX3, n);
            ar_ISOVertexScrPresentInfosScrY0 = Fit(ar_ISOVertexScrPresentInfosScrY0, n); ar_ISOVertexScrPresentInfosScrY1 = Fit(ar_ISOVertexScrPresentInfosScrY1, n);
            ar_ISOVertexScrPresentInfosScrY2 = Fit(ar_ISOVertexScrPresentInfosScrY2, n); ar_ISOVertexScrPresentInfosScrY3 = Fit(ar_ISOVertexScrPresentInfosScrY3, n);
            ar_ISOVertexScrPresentInfosScrZ0 = Fit(ar_ISOVertexScrPresentInfosScrZ0, n); ar_ISOVertexScrPresentInfosScrZ1 = Fit(ar_ISOVertexScrPresentInfosScrZ1, n);
            ar_ISOVertexScrPresentInfosScrZ2 = Fit(ar_ISOVertexScrPresentInfosScrZ2, n); ar_ISOVertexScrPresentInfosScrZ3 = Fit(ar_ISOVertexScrPresentInfosScrZ3, n);
            ar_ISOVertexCullInfos0 = Fit(ar_ISOVertexCullInfos0, n); ar_ISOVertexCullInfos1 = Fit(ar_ISOVertexCullInfos1, n);
            ar_ISOVertexCullInfos2 = Fit(ar_ISOVertexCullInfos2, n); ar_ISOVertexCullInfos3 = Fit(ar_ISOVertexCullInfos3, n);
        }

        private void FitEdgeArrays()
        {
            // The edge-side arrays follow ar_Edges.Length in the same way.
            int n = this.ar_Edges.Length;
            ar_EdgeModelingAidInfos = Fit(ar_EdgeModelingAidInfos, n);
            ar_EdgeFaceInfos = Fit(ar_EdgeFaceInfos, n);
            ar_EdgeScrPresentInfos = Fit(ar_EdgeScrPresentInfos, n);
            ar_EdgeCullInfos0 = Fit(ar_EdgeCullInfos0, n); ar_EdgeCullInfos1 = Fit(ar_EdgeCullInfos1, n);
            ar_EdgeCullInfos2 = Fit(ar_EdgeCullInfos2, n); ar_EdgeCullInfos3 = Fit(ar_EdgeCullInfos3, n);
            ar_EdgeCameraFacingInfos0 = Fit(ar_EdgeCameraFacingInfos0, n); ar_EdgeCameraFacingInfos1 = Fit(ar_EdgeCameraFacingInfos1, n);
            ar_EdgeCameraFacingInfos2 = Fit(ar_EdgeCameraFacingInfos2, n); ar_EdgeCameraFacingInfos3 = Fit(ar_EdgeCameraFacingInfos3, n);
            ar_SubobjectMiscInfo_Edge = FitIfSet(ar_SubobjectMiscInfo_Edge, n);
        }

        private void FitPolyArrays()
        {
            // The polygon-side arrays follow ar_Polys.Length in the same way.
            int n = this.ar_Polys.Length;
            ar_PolygonModelingAidInfos = Fit(ar_PolygonModelingAidInfos, n);
            ar_PolygonScrPresentInfos = Fit(ar_PolygonScrPresentInfos, n);
            ar_PolygonFaceInfos = Fit(ar_PolygonFaceInfos, n);
            ar_PolygonCullInfos0 = Fit(ar_PolygonCullInfos0, n); ar_PolygonCullInfos1 = Fit(ar_PolygonCullInfos1, n);
            ar_PolygonCullInfos2 = Fit(ar_PolygonCullInfos2, n); ar_PolygonCullInfos3 = Fit(ar_PolygonCullInfos3, n);
            ar_PolygonCameraFacingInfos0 = Fit(ar_PolygonCameraFacingInfos0, n); ar_PolygonCameraFacingInfos1 = Fit(ar_PolygonCameraFacingInfos1, n);
            ar_PolygonCameraFacingInfos2 = Fit(ar_PolygonCameraFacingInfos2, n); ar_PolygonCameraFacingInfos3 = Fit(ar_PolygonCameraFacingInfos3, n);
            ar_SubobjectMiscInfo_Polygon = FitIfSet(ar_SubobjectMiscInfo_Polygon, n);
            // Like the misc infos, the region infos are fitted only once allocated.
            ar_PolygonRegionInfos = FitIfSet(ar_PolygonRegionInfos, n);
        }

        public override void ExpandVertexArray(int amount)
        {
            // The base grows the element array first; fitting after it reads the new length, so
            // the order of these two calls matters.
            base.ExpandVertexArray(amount);
            FitVertexArrays();
        }

        public override void ExpandISOVertexArray(int amount)
        {
            base.ExpandISOVertexArray(amount);
            FitISOVertexArrays();
        }

        public override void ExpandEdgeArray(int amount)
        {
            base.ExpandEdgeArray(amount);
            FitEdgeArrays();
        }

        public override void ExpandPolyArray(int amount)
        {
            base.ExpandPolyArray(amount);
            FitPolyArrays();
        }

        /// <summary>
        /// Appends the vertex to the vertex array (growing every per-vertex array with it) and
        /// starts its designer infos empty.
        /// </summary>
        public void AddVertexIntoComponent(BaseVertex vertex)
        {
            // FitVertexArrays runs before the writes below so every per-vertex array reaches the
            // grown vertex count before the new slot is indexed.
            AddVertexIntoArray(vertex);
            FitVertexArrays();
            int i = vertex.vertexIndexInArray;
            ar_VertexFaceInfos[i] = new VertexFaceInfo();
            ar_VertexFaceEdgeInfos[i] = new VertexFaceEdgeInfo();
            ar_VertexModelingAidInfos[i] = new LanlaNor.AnimationDesign.VertexModelingAidInfo();
            ar_VertexGeoSymmetryInfos[i] = new VertexGeoSymmetryInfo();
            // -1 marks no mirror partner, the same value ClearSymmetryInfo writes.
            ar_VertexGeoSymmetryInfos[i].matchingSymmetricVertexIndex = -1;
        }

        /// <summary>Forgets the border loops found by BuildBorders.</summary>
        public void ClearBorderInfo()
        {
            // Clears the border list and then each edge's back-link, so no edge keeps pointing at
            // a border that is gone.
            this.borders.Clear();
            foreach (BaseEdge e in this.ar_Edges)
                if (e != null) this.ar_EdgeModelingAidInfos[e.edgeIndexInArray].border = null;
        }

        #endregion

        #region Face info fields

        /// <summary>Fresh, empty per-vertex face infos, one per vertex slot, for the face builders to fill.</summary>
        public void CreateVertexFaceInfoFields()
        {
            // Replaces the array with one of null slots; infos held before are dropped, not
            // cleared in place.
            this.ar_VertexFaceInfos = new VertexFaceInfo[this.ar_Vertexs.Length];
        }

        /// <summary>Fresh, empty per-edge face infos, one per edge slot.</summary>
        public void CreateEdgeFaceInfoFields()
        {
            // The same for edges: every slot is null until a builder fills it.
            this.ar_EdgeFaceInfos = new EdgeFaceInfo[this.ar_Edges.Length];
        }

        /// <summary>Fresh, empty per-polygon face infos, one per polygon slot.</summary>
        public void CreatePolygonFaceInfoFields()
        {
            // The same for polygons, sized by the polygon slot count.
            this.ar_PolygonFaceInfos = new PolygonFaceInfo[this.ar_Polys.Length];
        }

        // Clearing drops the faces and face edges the infos hold; the arrays keep their lengths so
        // indexing by element stays valid.
        public void ClearVertexFaceInfoFields()
        {
            // Clearing is the same as creating afresh: a new array of the current slot count.
            CreateVertexFaceInfoFields();
        }

        public void ClearEdgeFaceInfoFields()
        {
            CreateEdgeFaceInfoFields();
        }

        public void ClearPolygonFaceInfoFields()
        {
            CreatePolygonFaceInfoFields();
        }

        #endregion

        #region Symmetry

        /// <summary>Also forgets the mirror partners found by the symmetry computation.</summary>
        public override void ClearSymmetryInfo()
        {
            // Base symmetry data goes first, then the designer's own arrays are reset.
            base.ClearSymmetryInfo();
            for (int i = 0; i < this.ar_VertexGeoSymmetryInfos.Length; i++)
            {
                // Each slot gets a new info object rather than a cleared one, so any holder of the
                // old object keeps its old values.
                this.ar_VertexGeoSymmetryInfos[i] = new VertexGeoSymmetryInfo();
                this.ar_VertexGeoSymmetryInfos[i].matchingSymmetricVertexIndex = -1;
            }
            for (int i = 0; i < this.ar_ISOVertexGeoSymmetryInfos.Length; i++)
            {
                this.ar_ISOVertexGeoSymmetryInfos[i] = new VertexGeoSymmetryInfo();
                this.ar_ISOVertexGeoSymmetryInfos[i].matchingSymmetricVertexIndex = -1;
            }
        }

        #endregion

        #region Shells and profile

        /// <summary>
        /// The vertices of the component grouped into shells: sets of vertices connected by edges.
        /// </summary>
        public Vertex[][] GetShellVerticesArray()
        {
            // Every Vertex in the component is offered as a start; grouping into connected sets is
            // left to BuildShellVertices_Core_Static.
            ArrayList starts = new ArrayList();
            foreach (BaseVertex v in this.ar_Vertexs)
            {
                // The type test skips null slots and vertices of other kinds.
                if (v is Vertex) starts.Add(v);
            }
            return BuildShellVertices_Core_Static(this, starts);
        }

        /// <summary>True when the component has no vertex, so no shell.</summary>
        public bool IsShellVerticesArrayEmpty
        {
            get
            {
                foreach (BaseVertex v in this.ar_Vertexs)
                {
                    // The first Vertex found ends the scan; null slots fail the type test, so a
                    // component of only null slots reads empty.
                    if (v is Vertex) return false;
                }
                return true;
            }
        }

        /// <summary>Rebuilds the mesh and then the holder's profile data (bounds) from it.</summary>
        public void UpdateMesh_ComputeObjectProfile()
        {
            // The mesh is rebuilt first so the holder's profile is computed from the updated mesh.
            UpdateMesh();
            // Without a holder only the mesh is rebuilt.
            if (this.characterHolder != null) this.characterHolder.ComputeProfileData();
        }

        #endregion

        #region Screen positions

        /// <summary>
        /// Projects every vertex and isolated vertex into each present target of the designer's
        /// window (up to four) and stores screen x, y and depth in the per-target arrays.
        /// </summary>
        public void UpdateVertexScreenPositionInfo()
        {
            // Without a graphic window nothing is projected and the arrays keep their previous
            // values.
            AbstractGraphicWindow gw = OwnGraphicWindow;
            if (gw == null) return;
            // Fitting first guarantees the per-target arrays are at least as long as the slot
            // arrays indexed below.
            FitVertexArrays();
            FitISOVertexArrays();
            // With no frame the local positions are used as world positions.
            Matrix world = this.frame != null ? this.frame.CombinedTransformationMatrix : Matrix.Identity;
            // At most four targets, one per array set; any further targets are not projected.
            int numTargets = Math.Min(4, gw.presentTargets.Count);
            for (int t = 0; t < numTargets; t++)
            {
                AbstractGraphicWindow.PresentTarget target = gw.presentTargets[t] as AbstractGraphicWindow.PresentTarget;
                // A target that is not a PresentTarget or has no cursorClerk is skipped, and its
                // arrays keep their old values.
                if (target == null || target.cursorClerk == null) continue;
                // The chained conditionals pick the arrays by target index, with index 3 as the
                // fallthrough.
                float[] x = t == 0 ? ar_VertexScrPresentInfosScrX0 : t == 1 ? ar_VertexScrPresentInfosScrX1 : t == 2 ? ar_VertexScrPresentInfosScrX2 : ar_VertexScrPresentInfosScrX3;
                float[] y = t == 0 ? ar_VertexScrPresentInfosScrY0 : t == 1 ? ar_VertexScrPresentInfosScrY1 : t == 2 ? ar_VertexScrPresentInfosScrY2 : ar_VertexScrPresentInfosScrY3;
                float[] z = t == 0 ? ar_VertexScrPresentInfosScrZ0 : t == 1 ? ar_VertexScrPresentInfosScrZ1 : t == 2 ? ar_VertexScrPresentInfosScrZ2 : ar_VertexScrPresentInfosScrZ3;
                for (int i = 0; i < this.ar_Vertexs.Length; i++)
                {
                    // Null slots keep whatever value was stored before, default zero for new
                    // slots.
                    if (this.ar_Vertexs[i] == null) continue;
                    // Local position to world by the frame matrix, then to screen x, y and depth
                    // by the target's cursorClerk.
                    Vector3 s = target.cursorClerk.GetScreenPtWithZFromWorldSpacePt(Vector3.TransformCoordinate(this.ar_VertexGeometryInfos[i].vPos_XXX, world));
                    x[i] = s.X; y[i] = s.Y; z[i] = s.Z;
                }
                float[] ix = t == 0 ? ar_ISOVertexScrPresentInfosScrX0 : t == 1 ? ar_ISOVertexScrPresentInfosScrX1 : t == 2 ? ar_ISOVertexScrPresentInfosScrX2 : ar_ISOVertexScrPresentInfosScrX3;
                float[] iy = t == 0 ? ar_ISOVertexScrPresentInfosScrY0 : t == 1 ? ar_ISOVertexScrPresentInfosScrY1 : t == 2 ? ar_ISOVertexScrPresentInfosScrY2 : ar_ISOVertexScrPresentInfosScrY3;
                float[] iz = t == 0 ? ar_ISOVertexScrPresentInfosScrZ0 : t == 1 ? ar_ISOVertexScrPresentInfosScrZ1 : t == 2 ? ar_ISOVertexScrPresentInfosScrZ2 : ar_ISOVertexScrPresentInfosScrZ3;
                for (int i = 0; i < this.ar_ISOVertexs.Length; i++)
                {
                    BaseVertex v = this.ar_ISOVertexs[i];
                    // Isolated vertices carry their position in refVPos; those without one are
                    // skipped.
                    if (v == null || v.refVPos == null) continue;
                    Vector3 s = target.cursorClerk.GetScreenPtWithZFromWorldSpacePt(Vector3.TransformCoordinate(v.refVPos.v, world));
                    ix[i] = s.X; iy[i] = s.Y; iz[i] = s.Z;
                }
            }
        }

        #endregion

        #region World positions kept across pivot changes

        /// <summary>World positions of the vertices captured by BuildVertexWorldPositionInfo, or null.</summary>
        public Vector3[] vertexWorldPositionInfo;
        /// <summary>
        /// Isolated-vertex counterpart, kept private and filled and cleared together with
        /// vertexWorldPositionInfo.
        /// </summary>
        private Vector3[] isoVertexWorldPositionInfo;

        /// <summary>Captures the world position of every vertex and isolated vertex.</summary>
        public void BuildVertexWorldPositionInfo()
        {
            // With no frame the identity makes world and local positions equal.
            Matrix world = this.frame != null ? this.frame.CombinedTransformationMatrix : Matrix.Identity;
            // Sized by slot count; null slots keep a zero vector and are skipped again when
            // applied.
            this.vertexWorldPositionInfo = new Vector3[this.ar_Vertexs.Length];
            for (int i = 0; i < this.ar_Vertexs.Length; i++)
            {
                if (this.ar_Vertexs[i] != null)
                    this.vertexWorldPositionInfo[i] = Vector3.TransformCoordinate(this.ar_VertexGeometryInfos[i].vPos_XXX, world);
            }
            // Isolated vertices without refVPos also keep a zero vector here.
            this.isoVertexWorldPositionInfo = new Vector3[this.ar_ISOVertexs.Length];
            for (int i = 0; i < this.ar_ISOVertexs.Length; i++)
            {
                BaseVertex v = this.ar_ISOVertexs[i];
                if (v != null && v.refVPos != null)
                    this.isoVertexWorldPositionInfo[i] = Vector3.TransformCoordinate(v.refVPos.v, world);
            }
        }

        /// <summary>
        /// Puts the captured world positions back under the current frame matrix, so the mesh stays
        /// where it was in the world after its pivot moved, and updates the mesh.
        /// </summary>
        public void ApplyVertexWorldPositionInfo()
        {
            // Nothing captured means nothing to apply, and the mesh is not updated either.
            if (this.vertexWorldPositionInfo == null) return;
            // Inverse of the current matrix. Example: a captured world point (5,0,0) under a frame
            // that now translates by (2,0,0) becomes local (3,0,0), and so stays at (5,0,0) in the
            // world.
            Matrix toLocal = Matrix.Invert(this.frame != null ? this.frame.CombinedTransformationMatrix : Matrix.Identity);
            // The shorter length bounds the loop in case the vertex array changed length after the
            // capture.
            int n = Math.Min(this.vertexWorldPositionInfo.Length, this.ar_Vertexs.Length);
            for (int i = 0; i < n; i++)
            {
                if (this.ar_Vertexs[i] != null)
                    this.ar_VertexGeometryInfos[i].vPos_XXX = Vector3.TransformCoordinate(this.vertexWorldPositionInfo[i], toLocal);
            }
            if (this.isoVertexWorldPositionInfo != null)
            {
                int m = Math.Min(this.isoVertexWorldPositionInfo.Length, this.ar_ISOVertexs.Length);
                for (int i = 0; i < m; i++)
                {
                    BaseVertex v = this.ar_ISOVertexs[i];
                    if (v != null && v.refVPos != null)
                        v.refVPos.v = Vector3.TransformCoordinate(this.isoVertexWorldPositionInfo[i], toLocal);
                }
            }
            // The update is run over all vertices, as every vertex position may have changed.
            UpdateAfterDeforming(ConvertVertexArrayToArrayList());
        }

        public void ClearVertexWorldPositionInfo()
        {
            // After clearing, ApplyVertexWorldPositionInfo returns at once until the next capture.
            this.vertexWorldPositionInfo = null;
            this.isoVertexWorldPositionInfo = null;
        }

        #endregion
    }
}
