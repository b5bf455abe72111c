/*
 * Supplies the designer component's working helpers: typed views of the subdivision links, cleanup
 * after cut routes and polygon optimisation, edge-connected shell searches, skin weight colouring,
 * and the edge, vertex and polygon drawing path. Screen data is refreshed in a fixed order:
 * UpdateElementSceneInfo projects vertices into per-view arrays and then derives polygon rects,
 * facing and visibility, while UpdateElementsRenderInfo turns the visible edges into the index
 * lists that RenderEdges draws. Per-view state lives in parallel arrays suffixed 0 to 3, picked by
 * a present-target index, and any index other than 1, 2 or 3 falls back to set 0. Lattice points
 * feed line strips, screen points and a trivariate deformation, and barycentric binding ties
 * vertices to picked triangles. The nested ElementCullSetter runs such passes in slices over index
 * ranges and sets RenderThreadActionDone after each slice's loop.
 */
using System;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class Component
    {
        #region typed subdivision links
        // The designer's subdivision levels are all Components; these give the base links that type.
        public new Component baseMeshComponent
        {
            // A plain reference cast: a null link stays null, and a link holding a BaseComponent
            // that is not a Component throws InvalidCastException when read.
            get { return (Component)base.baseMeshComponent; }
        }

        public new Component mostSubDivisionMeshComponent
        {
            // Same cast for the finest subdivision level.
            get { return (Component)base.mostSubDivisionMeshComponent; }
        }

        public new Component subdivisionParentComponent
        {
            // Reads and writes go to the same base field, so a value set through the typed
            // property or the base property is seen by both.
            get { return (Component)base.subdivisionParentComponent; }
            set { base.subdivisionParentComponent = value; }
        }

        public new Component subdivisionComponent
        {
            // As with the parent link, the typed and base properties share one field.
            get { return (Component)base.subdivisionComponent; }
            set { base.subdivisionComponent = value; }
        }
        #endregion

        #region cut routes, optimisation, smoothing records

        /// <summary>
        /// Forgets the cut data a route search left on the component's polygons and edges.
        /// </summary>
        public static void ClearRouteCutInfo(Component component)
        {
            // Every slot is reset, whether or not a live polygon sits at that index, so no cut
            // flag or cut list is left behind.
            for (int i = 0; i < component.ar_PolygonModelingAidInfos.Length; i++)
            {
                component.ar_PolygonModelingAidInfos[i].cut = false;
                component.ar_PolygonModelingAidInfos[i].cuts = null;
            }
            // Edges hold only the route reference, so clearing it is the whole reset for an edge.
            for (int i = 0; i < component.ar_EdgeModelingAidInfos.Length; i++)
            {
                component.ar_EdgeModelingAidInfos[i].cutRoute = null;
            }
        }

        public static void OptimizePolygons(Component component)
        {
            // The short form runs the triangle-face pass first.
            OptimizePolygons(component, true);
        }

        /// <summary>
        /// Splits the polygons of the component whose faces need it (after the triangle-face pass
        /// when optimizeTriangleFaceFirst is set) and compacts the arrays; true when anything changed.
        /// </summary>
        public static bool OptimizePolygons(Component component, bool optimizeTriangleFaceFirst)
        {
            return OptimizePolygons(component, optimizeTriangleFaceFirst, null);
        }

        /// <summary>As above for the given polygons only (all polygons when null).</summary>
        public static bool OptimizePolygons(Component component, bool optimizeTriangleFaceFirst, ArrayList polysIn)
        {
            // Only live polygons that still belong to a component reach the passes; with polysIn
            // null the whole ar_Polys array, null slots included, is scanned.
            ArrayList polys = new ArrayList();
            foreach (BasePolygon p in polysIn != null ? (IEnumerable)polysIn : component.ar_Polys)
            {
                if (p != null && BasePolygon.ContainedInComponent(p)) polys.Add(p);
            }
            // Whichever Util pass runs sets hasChanges, which then decides both the compaction and
            // the return value.
            bool hasChanges;
            if (optimizeTriangleFaceFirst)
                Util.OptimizePolygonsWithOptimizeTriangleFaceFirst(component, polys, out hasChanges);
            else
                Util.OptimizePolygons(component, polys, out hasChanges);
            // TidyUpSubobjectArrays runs only when a pass reported a change, so an unchanged
            // component is not compacted.
            if (hasChanges)
                component.TidyUpSubobjectArrays();
            return hasChanges;
        }

        /// <summary>
        /// Marks every current edge as old and records its hard/soft state at both ends, so later
        /// threshold smoothing keeps it while new edges are smoothed freshly.
        /// </summary>
        public static void RecordEdgeSmoothingStates(Component component)
        {
            foreach (BaseEdge e in component.ar_Edges)
            {
                // The cast to Edge requires every live entry of ar_Edges to be an Edge.
                if (e != null) Edge.SetupOldNewFlag((Edge)e);
            }
        }

        #endregion

        #region shells

        public Vertex[][] BuildShellVertices_Static(ArrayList startVerts)
        {
            // Instance form that searches this component.
            return BuildShellVertices_Static(this, startVerts);
        }

        /// <summary>
        /// The shells (vertex sets connected by edges) that contain the start vertices, one array
        /// per shell.
        /// </summary>
        public static Vertex[][] BuildShellVertices_Static(Component component, ArrayList startVerts)
        {
            return BuildShellVertices_Core_Static(component, startVerts);
        }

        public static Vertex[][] BuildShellVertices_Core_Static(Component component, ArrayList startVerts)
        {
            // visited is shared by all start vertices, so a start already reached from an earlier
            // one is skipped and each shell appears once; starts A and B on the same piece of mesh
            // give a single array, found from A.
            ArrayList shells = new ArrayList();
            Hashtable visited = new Hashtable();
            foreach (Vertex start in startVerts)
            {
                if (start == null || visited.ContainsKey(start)) continue;
                ArrayList shell = new ArrayList();
                Stack stack = new Stack();
                // Depth-first walk with an explicit stack; a vertex is marked when pushed rather
                // than when popped, so two edges leading to it cannot push it twice.
                stack.Push(start);
                visited[start] = true;
                while (stack.Count > 0)
                {
                    Vertex v = (Vertex)stack.Pop();
                    shell.Add(v);
                    foreach (BaseEdge e in BaseVertex.GetEdgeArray(v))
                    {
                        if (e == null) continue;
                        // The far end of the edge: whichever end is not v.
                        BaseVertex other = BaseEdge.GetVertA(e) == v ? BaseEdge.GetVertB(e) : BaseEdge.GetVertA(e);
                        // Only Vertex-typed neighbours are followed; another BaseVertex kind at an
                        // edge end stops the walk there.
                        if (other is Vertex && !visited.ContainsKey(other))
                        {
                            visited[other] = true;
                            stack.Push(other);
                        }
                    }
                }
                // Vertices are listed in pop order, not in index order.
                shells.Add((Vertex[])shell.ToArray(typeof(Vertex)));
            }
            return (Vertex[][])shells.ToArray(typeof(Vertex[]));
        }

        public void RetrieveShellInfos(Vertex[][] shells, out ArrayList shellVerts, out ArrayList shellEdges, out ArrayList shellPolys)
        {
            RetrieveShellInfos(this, shells, out shellVerts, out shellEdges, out shellPolys);
        }

        /// <summary>
        /// For each shell, the lists of its vertices, of the edges and of the polygons touching them.
        /// </summary>
        public static void RetrieveShellInfos(Component component, Vertex[][] shells, out ArrayList shellVerts, out ArrayList shellEdges, out ArrayList shellPolys)
        {
            shellVerts = new ArrayList();
            shellEdges = new ArrayList();
            shellPolys = new ArrayList();
            // The three output lists are aligned with shells: entry k of shellVerts, shellEdges
            // and shellPolys all describe shells[k].
            foreach (Vertex[] shell in shells)
            {
                ArrayList verts = new ArrayList(shell);
                ArrayList edges = new ArrayList();
                ArrayList polys = new ArrayList();
                // One table tracks both the edges and the polygons already added for the current
                // shell, so one met from several vertices is listed once; it starts empty for
                // every shell.
                Hashtable seen = new Hashtable();
                foreach (Vertex v in shell)
                {
                    foreach (BaseEdge e in BaseVertex.GetEdgeArray(v))
                    {
                        if (!seen.ContainsKey(e)) { seen[e] = true; edges.Add(e); }
                        // Polygons are reached through the two sides of the shell's edges, so a
                        // polygon counts as soon as any edge touching a shell vertex borders it; a
                        // null side adds nothing.
                        BasePolygon pA = BaseEdge.GetPolyA(e), pB = BaseEdge.GetPolyB(e);
                        if (pA != null && !seen.ContainsKey(pA)) { seen[pA] = true; polys.Add(pA); }
                        if (pB != null && !seen.ContainsKey(pB)) { seen[pB] = true; polys.Add(pB); }
                    }
                }
                shellVerts.Add(verts);
                shellEdges.Add(edges);
                shellPolys.Add(polys);
            }
        }

        #endregion

        #region skin weight colours and UVs

        /// <summary>
        /// Colours each vertex by its skin weight on the frame: blue at 0, yellow at 0.5, red at 1.
        /// </summary>
        public void SetVertexSkinWeightColor(FrameDerived frame)
        {
            // With no holder or no character object, frameIndex stays -1, and a vertex whose
            // blending list lacks the index keeps weight 0.
            int frameIndex = -1;
            if (this.characterHolder != null && this.characterHolder.CharacterObject != null)
                frameIndex = this.characterHolder.CharacterObject.GetFrameIndex(frame);
            // The rendering infos grow to the vertex count before the loop writes by vertex index;
            // they are never shrunk here.
            if (this.ar_VertexRenderingInfos.Length < this.ar_Vertexs.Length)
                Array.Resize(ref this.ar_VertexRenderingInfos, this.ar_Vertexs.Length);
            for (int i = 0; i < this.ar_Vertexs.Length; i++)
            {
                if (this.ar_Vertexs[i] == null) continue;
                float weight = 0f;
                // A vertex past the end of the skin table, or with no blending list, keeps weight
                // 0 and takes the zero-weight colour.
                if (this.ar_VertexSkinInfos != null && i < this.ar_VertexSkinInfos.Length && this.ar_VertexSkinInfos[i].blendingFrameIndices != null)
                {
                    int k = Array.IndexOf(this.ar_VertexSkinInfos[i].blendingFrameIndices, frameIndex);
                    if (k > -1) weight = this.ar_VertexSkinInfos[i].blendingWeights[k];
                }
                // Two linear ramps meet at 0.5: weight 0.25 gives t = 0.5 between the zero and
                // middle colours, weight 0.75 gives t = 2*0.75-1 = 0.5 between the middle and
                // selected colours.
                System.Drawing.Color color = weight <= 0.5f
                    ? ColorOperator.Lerp(Vertex.ZeroWeightColor, Vertex.MiddleWeightColor, 2f * weight)
                    : ColorOperator.Lerp(Vertex.MiddleWeightColor, Vertex.SelectedColor, 2f * weight - 1f);
                this.ar_VertexRenderingInfos[i].skinWeightColor = color.ToArgb();
            }
        }

        /// <summary>
        /// A subdivided base mesh does not own the shown mesh: its UVs reach the screen by
        /// subdividing it again. Otherwise the UVs are written into the mesh.
        /// </summary>
        public override void UpdateMeshUVMappings()
        {
            // A non-null subdivisionComponent means a finer level hangs below this one;
            // subdividing again at the stored level carries the UVs down to it.
            if (this.subdivisionComponent != null)
            {
                SubDivideComponent(this, this.subdivisionLevel);
            }
            else
            {
                base.UpdateMeshUVMappings();
            }
        }

        /// <summary>
        /// After an operation with UV preserving on, the preserved UVs are written into the mesh.
        /// </summary>
        public void UpdateMeshUVMappingsOnOperationUVPreserve()
        {
            // Without a designer, or with UV preserving off, nothing is written.
            if (this.modelDesigner != null && this.modelDesigner.UVPreservedEnabled)
            {
                UpdateMeshUVMappings();
            }
        }

        #endregion

        #region edge drawing

        /// <summary>
        /// Edge line width from the preferences: the selected or unselected mesh width, 1 for meshes
        /// with at least edgeWidthOneMinEdgeNumber edges.
        /// </summary>
        private int EdgeWidth(bool isObjectSelected)
        {
            int width = isObjectSelected ? AnimationDesignGraphicWindow.edgeWidthSelectedMesh : AnimationDesignGraphicWindow.edgeWidthUnselectedMesh;
            // A threshold of 0 or below turns the override off; a threshold of 5000 on a mesh of
            // 8000 edges gives width 1 whatever the preference says.
            if (AnimationDesignGraphicWindow.edgeWidthOneMinEdgeNumber > 0 && this.totalNumEdges >= AnimationDesignGraphicWindow.edgeWidthOneMinEdgeNumber)
                width = 1;
            // Clamped to at least 1 pixel, so a preference of 0 still draws a visible line.
            return Math.Max(1, width);
        }

        private void DrawEdges(SlimDX.Direct3D9.Device deviceIn, SlimDX.Direct3D9.PrimitiveType primitiveType, float zOffsetScaler, System.Drawing.Color color, bool usingVertexColor, int numVertexIndices, int primitiveCount, object indexData, bool sixteenBitIndices, LanlaNor.CustomVertex.PositionColored[] vertexStreamZeroData, bool isObjectSelected)
        {
            // Each shorter overload fills in what it lacks (the width from EdgeWidth, null vertex
            // and index buffers, false for the last two flags) and passes everything on to the
            // full overload.
            DrawEdges(deviceIn, primitiveType, zOffsetScaler, color, usingVertexColor, numVertexIndices, primitiveCount, indexData, sixteenBitIndices, vertexStreamZeroData, isObjectSelected, EdgeWidth(isObjectSelected), null, null, false, false);
        }

        private void DrawEdges(SlimDX.Direct3D9.Device deviceIn, SlimDX.Direct3D9.PrimitiveType primitiveType, float zOffsetScaler, System.Drawing.Color color, bool usingVertexColor, int numVertexIndices, int primitiveCount, object indexData, bool sixteenBitIndices, LanlaNor.CustomVertex.PositionColored[] vertexStreamZeroData, bool isObjectSelected, int edgeWidth)
        {
            // The caller supplies the width; buffers and the two trailing flags take the same
            // defaults.
            DrawEdges(deviceIn, primitiveType, zOffsetScaler, color, usingVertexColor, numVertexIndices, primitiveCount, indexData, sixteenBitIndices, vertexStreamZeroData, isObjectSelected, edgeWidth, null, null, false, false);
        }

        private void DrawEdges(SlimDX.Direct3D9.Device deviceIn, SlimDX.Direct3D9.PrimitiveType primitiveType, float zOffsetScaler, System.Drawing.Color color, bool usingVertexColor, int numVertexIndices, int primitiveCount, object indexData, bool sixteenBitIndices, LanlaNor.CustomVertex.PositionColored[] vertexStreamZeroData, bool isObjectSelected, int edgeWidth, SlimDX.Direct3D9.VertexBuffer vb, SlimDX.Direct3D9.IndexBuffer ib)
        {
            // The caller supplies the width and buffers; only the two trailing flags default to
            // false.
            DrawEdges(deviceIn, primitiveType, zOffsetScaler, color, usingVertexColor, numVertexIndices, primitiveCount, indexData, sixteenBitIndices, vertexStreamZeroData, isObjectSelected, edgeWidth, vb, ib, false, false);
        }

        #endregion

        #region vector helpers and tables

        private static float DotVector3(Vector3 vL, Vector3 vR)
        {
            // Dot product by components, e.g. (1,2,3)·(4,5,6) = 4+10+18 = 32.
            return vL.X * vR.X + vL.Y * vR.Y + vL.Z * vR.Z;
        }

        private static void CrossVector3(Vector3 vL, Vector3 vR, ref Vector3 vr)
        {
            // Writes the cross product into vr: (1,0,0)×(0,1,0) gives X = 0·0−1·0 = 0, Y = 0·0−0·1
            // = 0, Z = 1·1−0·0 = 1, so (0,0,1).
            vr.X = vL.Y * vR.Z - vR.Y * vL.Z;
            vr.Y = vL.Z * vR.X - vR.Z * vL.X;
            vr.Z = vL.X * vR.Y - vR.X * vL.Y;
        }

        private static Vector3 GetWorldPosition(Component component, int vertexIndex)
        {
            // Delegates to the base vertex helper with the component and index.
            return BaseVertex.ComputeWorldPosition(component, vertexIndex);
        }

        /// <summary>Offset added to lattice coordinates so points on a cell plane fall inside the cell.</summary>
        public static double refVal_Lattice = 0.000001;

        // Factorial caches of bernstein: n! below 12 as float, below 170 as double, below 1000 as
        // chunked products; 0 or null means not computed yet.
        private static readonly float[] Table_Int_Facto_Float = new float[12];
        private static readonly double[] Table_Int_Facto = new double[170];
        private static readonly double[][] Table_Int_Factos = new double[1000][];

        #endregion



        #region render state and data

        // Values last sent to the shared edge effect; DeviceDrawEdgeNotInitilized forces a resend.
        private static Vector4 EdgeRenderColor;
        private static System.Drawing.Color DeviceDiffuse;
        private static float DeviceAmount;
        private static float DeviceOffsetToEye;
        private static bool DeviceUseOffsetToEye;
        private static bool DeviceUseDefaultDiffuse;

        /// <summary>Edges are drawn through the edge effect (with its depth pull) rather than plain lines.</summary>
        private bool renderEdgePolyWithEffect = true;

        /// <summary>Picks which of the two shared normal edge colours this component uses.</summary>
        private bool edgeColorSwitched;

        /// <summary>Number of creased edges found when the render lists were last built.</summary>
        public int numRenderCreaseEdges;

        private int edgeNormalColor
        {
            // edgeColorSwitched true picks EdgeNormalColor1 and false picks EdgeNormalColor2; the
            // instance pair below follows the same switch.
            get { return edgeColorSwitched ? ModelDesigner.EdgeNormalColor1 : ModelDesigner.EdgeNormalColor2; }
        }

        private int edgeNormalColorInstance
        {
            get { return edgeColorSwitched ? ModelDesigner.EdgeNormalColor1Instance : ModelDesigner.EdgeNormalColor2Instance; }
        }

        private System.Drawing.Color GetNormalEdgeColor()
        {
            // Instance components take the instance colour pair and others the plain pair; the
            // stored ARGB int becomes a Color.
            return System.Drawing.Color.FromArgb(IsInstance ? edgeNormalColorInstance : edgeNormalColor);
        }

        private bool ShowHardEdgeColor
        {
            // Read through the designer on every access; no copy is kept on the component.
            get { return modelDesigner.ShowHardEdgeColor; }
        }

        /// <summary>The low-poly-over-high-poly retopo display is on, so edges take the retopo offset.</summary>
        private bool RenderHPBelowLP
        {
            // Reads Curve.RenderLPOverHP directly; AdvanceEdgePointInView adds the retopo offset
            // only while it is true.
            get { return Curve.RenderLPOverHP; }
        }

        /// <summary>Edges and vertices are hidden while a viewport is being navigated (previewed).</summary>
        private bool HideSubobjectsOnViewPortNavigation
        {
            get
            {
                // Both parts must hold: the menu option is checked and a preview is running in the
                // selected or an inactive viewport; the cast requires the main form to be an
                // AnimationDesignForm.
                return ((AnimationDesignForm)modelDesigner.mainForm).mnuHideEdgeVertexOnViewportNavigating.Checked &&
                    (modelDesigner.graphicWindow.PreviewInSelectedViewportEnabled || modelDesigner.graphicWindow.PreviewEnabledInInactiveViewport);
            }
        }

        private bool ExceptHardEdgesOnHideSubobjectsOnViewPortNavigation
        {
            // Only the menu state is read here; no preview condition applies.
            get { return ((AnimationDesignForm)modelDesigner.mainForm).mnuExceptHardEdgeHidingOnViewportNavigating.Checked; }
        }

        /// <summary>The index buffers are refilled from the edge lists on every draw.</summary>
        private bool IsItemVisibleCheckEnabled
        {
            get { return true; }
        }

        /// <summary>The selected view moved since its screen data was built.</summary>
        public bool ViewChanged
        {
            // Only the selected present target's flag is read; other viewports' flags are not
            // consulted.
            get { return ((AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.changeFlags.viewChanged; }
        }

        /// <summary>The vertices moved in the world since the screen data was built.</summary>
        public bool VertexWorldPositionChanged
        {
            // A component without changeFlags reports no movement.
            get { return this.changeFlags != null && this.changeFlags.geometryTransformed; }
        }

        /// <summary>
        /// Pulls an object-space point toward the eye: first by the retopo offset, then by
        /// zOffsetScaler steps of the 16-bit depth buffer, never past the near plane.
        /// </summary>
        private Vector3 AdvanceEdgePointInView(Vector3 pos, Vector3 vEyePt, Vector3 vEyeLookAtPt, Vector3 vEyeDir, float nearPlane, float farPlane, float zOffsetScaler, float retopoZOffset)
        {
            // Orthographic views move points along the view direction; perspective views move them
            // along the ray toward the eye point.
            bool ortho = ((AbstractGraphicWindow)modelDesigner.graphicWindow).orthographicView;
            Vector3 p = pos;
            // The retopo offset comes first: orthographic views push along −vEyeDir, perspective
            // views toward the eye point; an offset of 0 skips it.
            if (RenderHPBelowLP && retopoZOffset != 0f)
            {
                p += retopoZOffset * (ortho ? -vEyeDir : My3DUtil.NormalizeVector3(vEyePt - p));
            }
            // Depth is measured along vEyeDir, so that vector needs unit length for the depth to
            // match the near and far distances.
            float depth = Vector3.Dot(p - vEyePt, vEyeDir);
            // A point at or outside the clip range keeps only the retopo offset, since the depth
            // mapping below is defined only between the planes.
            if (depth <= nearPlane || depth >= farPlane)
            {
                return p;
            }
            // One step is one unit of a 16-bit depth buffer: zOffsetScaler 1 gives 1/65535, about
            // 1.53e-5 of the normalised depth range.
            float step = zOffsetScaler / ushort.MaxValue;
            float newDepth;
            if (ortho)
            {
                // Orthographic depth maps linearly to 0..1: near 1, far 101, depth 51 gives z =
                // 0.5, one step less 0.4999847, back to depth 50.99847, so the point moves about
                // 0.0015 toward the eye; the Max keeps at least 1% of its distance past the near
                // plane.
                float z = (depth - nearPlane) / (farPlane - nearPlane) - step;
                newDepth = Math.Max(0.01f * (depth - nearPlane), z * (farPlane - nearPlane)) + nearPlane;
                return p + (newDepth - depth) * vEyeDir;
            }
            // Perspective inverts the projective depth z = f/(f−n)·(1−n/d): near 1, far 100, depth
            // 10 gives z = 0.90909, one step less 0.909075, and inverting gives a new depth of
            // about 9.9984.
            float zp = farPlane / (farPlane - nearPlane) * (1f - nearPlane / depth) - step;
            newDepth = nearPlane / (1f - zp * (farPlane - nearPlane) / farPlane);
            // Clamped between the near plane plus 1% of the gap and the original depth, so the
            // point never moves away from the eye and never reaches the near plane.
            newDepth = Math.Max(nearPlane + 0.01f * (depth - nearPlane), Math.Min(depth, newDepth));
            // Scaling the vector from the eye keeps the point on the same line of sight, so it
            // stays on the same screen pixel.
            return vEyePt + (p - vEyePt) * (newDepth / depth);
        }

        public void Render()
        {
            // The short form draws vertex squares as well.
            Render(true);
        }

        public void Render(bool canRenderVertices)
        {
            // Both overloads end in RenderInternal.
            RenderInternal(canRenderVertices);
        }

        /// <summary>Sizes the per-element scene arrays to the element arrays.</summary>
        public void UpdateElementSceneInfoDataHolder()
        {
            // Each Fit call sizes one element kind's scene arrays; all four run so every kind
            // matches the element arrays after geometry changes.
            FitVertexArrays();
            FitISOVertexArrays();
            FitEdgeArrays();
            FitPolyArrays();
        }

        /// <summary>
        /// Projects the vertices into the views, then refreshes polygon rects, the facing of the
        /// polygons in the selected view and, from it, their visibility.
        /// </summary>
        public void UpdateElementSceneInfo(bool forced)
        {
            // Unless forced, nothing is recomputed while neither the selected view nor the
            // vertices have moved.
            if (!forced && !ViewChanged && !VertexWorldPositionChanged)
            {
                return;
            }
            // Projection comes first so later steps see current screen points; facing runs before
            // UpdateElementVisible because visibility is read from the facing infos.
            UpdateVertexScreenPositionInfo();
            UpdatePolygonScrRect();
            UpdateFaceFacingStatus_ForSideThread(((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTargetIndex);
            UpdateElementVisible();
        }

        /// <summary>Object-space positions of the vertices in the edge colour, for the edge lists.</summary>
        public void SetEdgeRenderGeoInfo()
        {
            int n = this.ar_Vertexs.Length;
            // The array is reallocated only when the vertex count changed; otherwise it is reused,
            // and slots of null vertices keep whatever they held.
            if (this.vertsPositionColored == null || this.vertsPositionColored.Length != n)
            {
                this.vertsPositionColored = new CustomVertex.PositionColored[n];
            }
            // One colour for every vertex; RenderEdges draws this list with vertex colours off,
            // passing the colour separately.
            int color = GetNormalEdgeColor().ToArgb();
            for (int i = 0; i < n; i++)
            {
                if (this.ar_Vertexs[i] == null) continue;
                this.vertsPositionColored[i].Position = this.ar_VertexGeometryInfos[i].vPos_XXX;
                this.vertsPositionColored[i].Color = color;
            }
        }

        /// <summary>
        /// Rebuilds the edge index lists by kind (all, hard, creased, open, UV seam, subdivision,
        /// selected) from the visible edges, in 16-bit and 32-bit form.
        /// </summary>
        public void UpdateElementsRenderInfo()
        {
            // Positions come first, since every index pair below refers to vertsPositionColored
            // entries by vertex index.
            SetEdgeRenderGeoInfo();
            ArrayList all = new ArrayList(), hard = new ArrayList(), hard2 = new ArrayList(), open = new ArrayList(),
                uvSeam = new ArrayList(), subd = new ArrayList(), selected = new ArrayList();
            int numCrease = 0;
            bool subdivided = this.Subdivided;
            foreach (BaseEdge be in this.ar_Edges)
            {
                Edge e = be as Edge;
                // Hidden edges are left out of every list, including the crease count.
                if (e == null || BaseEdge.IsHidden(e)) continue;
                int i = e.edgeIndexInArray;
                // A pair holds the two ends' vertex indices, which are also their positions in
                // vertsPositionColored.
                int[] pair = { BaseEdge.GetVertA(e).vertexIndexInArray, BaseEdge.GetVertB(e).vertexIndexInArray };
                all.Add(pair);
                // Any non-zero crease weight counts as creased.
                bool creased = this.ar_EdgeSubdCreaseValues[i].creaseWeight != 0f;
                if (creased) numCrease++;
                if (e.selected) selected.Add(pair);
                // The else chain gives each edge one class: open before creased, creased before
                // hard; an open creased edge goes only to the open list though numCrease still
                // counts it. The selected, seam and subdivision lists are independent, so one edge
                // can sit in several.
                if (Edge.IsOpenEdge(e)) open.Add(pair);
                else if (creased) hard2.Add(pair);
                else if (BaseEdge.IsHardEdge(e)) hard.Add(pair);
                if (Edge.IsUVSeamEdge(e)) uvSeam.Add(pair);
                // On a subdivided level, edges not marked isFromOriginalSubEdge go to the
                // subdivision list.
                if (subdivided && !this.ar_EdgeModelingAidInfos[i].isFromOriginalSubEdge) subd.Add(pair);
            }
            this.numRenderCreaseEdges = numCrease;
            // The 16-bit forms exist only when every vertex index fits an unsigned short; above
            // 65535 vertices the short lists are null and only the Int arrays hold the indices.
            bool shortFits = this.ar_Vertexs.Length <= ushort.MaxValue;
            int[] allInt;
            // The 32-bit form of the full list goes to a local and is not kept; RenderEdges builds
            // it again from the edges when the short form is null.
            this.renderEdgeIndicesShort = ToEdgeIndices(all, shortFits, out allInt);
            this.numRenderHardEdges = hard.Count;
            this.renderHardEdgeIndices = ToEdgeIndices(hard, shortFits, out this.renderHardEdgeIndicesInt);
            this.numRenderHardEdges2 = hard2.Count;
            this.renderHardEdgeIndices2 = ToEdgeIndices(hard2, shortFits, out this.renderHardEdgeIndicesInt2);
            this.numRenderOpenEdges = open.Count;
            this.renderOpenEdgeIndices = ToEdgeIndices(open, shortFits, out this.renderOpenEdgeIndicesInt);
            this.numRenderUVSeamEdges = uvSeam.Count;
            this.renderUVSeamEdgeIndices = ToEdgeIndices(uvSeam, shortFits, out this.renderUVSeamEdgeIndicesInt);
            this.numRenderSubdEdges = subd.Count;
            this.renderSubdEdgeIndices = ToEdgeIndices(subd, shortFits, out this.renderSubdEdgeIndicesInt);
            this.numRenderEdgesSelected = selected.Count;
            this.renderEdgeIndicesSelected = ToEdgeIndices(selected, shortFits, out this.renderEdgeIndicesSelectedInt);
        }

        private static short[] ToEdgeIndices(ArrayList pairs, bool shortFits, out int[] indicesInt)
        {
            // Pair k becomes entries 2k and 2k+1, the layout a line list reads.
            indicesInt = new int[2 * pairs.Count];
            for (int k = 0; k < pairs.Count; k++)
            {
                int[] pair = (int[])pairs[k];
                indicesInt[2 * k] = pair[0];
                indicesInt[2 * k + 1] = pair[1];
            }
            // Without a fit only the int form is produced and the short result is null.
            if (!shortFits) return null;
            short[] indices = new short[indicesInt.Length];
            for (int k = 0; k < indices.Length; k++)
            {
                // Indices above 32767 keep their bits through the ushort cast: 40000 is stored as
                // −25536, which a 16-bit index buffer reads back as 40000.
                indices[k] = unchecked((short)(ushort)indicesInt[k]);
            }
            return indices;
        }

        #endregion


        #region subdivision tables and refresh

        /// <summary>
        /// As UpdateSubdivisionComponentAfterBaseComponentTransformed, first marking the recorded
        /// normals of the moved vertices as transformed.
        /// </summary>
        public static void UpdateSubdivisionComponentAfterBaseComponentTransformedAndSetVertexNormalTransformedFlag(Component component, ArrayList vertices, bool symmetry)
        {
            // The flags are set before the refresh so the subdivision update finds the moved
            // vertices' normals marked as transformed.
            SetVertexNormalTransformedFlags(vertices);
            UpdateSubdivisionComponentAfterBaseComponentTransformed(component, vertices, symmetry);
        }

        /// <summary>
        /// Rebuilds the subdivision of the component's base mesh so changed crease values take effect.
        /// </summary>
        public static void RefreshSubdivisionCreaseEffect(Component component)
        {
            // Works from the base mesh, so calling it on any subdivision level has the same
            // effect; when the base has no subdivision nothing is rebuilt.
            Component baseMesh = component.baseMeshComponent;
            if (baseMesh.subdivisionComponent != null)
            {
                SubDivideComponent(baseMesh, baseMesh.subdivisionLevel);
            }
        }

        /// <summary>Vertex subdivision tables sized to the vertices, index entries set to value.</summary>
        public void InitializeVertexSubdivisionInfos(int value)
        {
            int n = this.ar_Vertexs.Length;
            // The info records start as default structs; only the index tables take value.
            this.vertexSubdivisionInfos = new Vertex.SubdivisionInfo[n];
            this.vertexSubdivisionInfosParentVertexIndex = Filled(n, value);
            this.vertexSubdivisionInfosTopParentVertexIndex = Filled(n, value);
            this.vertexSubdivisionInfosChildVertexIndex = Filled(n, value);
            this.vertexSubdivisionInfosSubVertexIndex = Filled(n, value);
        }

        /// <summary>Edge subdivision tables sized to the edges, index entries set to value.</summary>
        public void InitializeEdgeSubdivisionInfos(int value)
        {
            int n = this.ar_Edges.Length;
            this.edgeSubdivisionInfos = new Edge.SubdivisionInfo[n];
            this.edgeSubdivisionInfosParentEdgeIndex = Filled(n, value);
            this.edgeSubdivisionInfosTopParentEdgeIndex = Filled(n, value);
            // Segment positions start at 0 whatever value is.
            this.edgeSubdivisionInfosSegPosOnTopParentEdge = new int[n];
        }

        /// <summary>Polygon subdivision tables sized to the polygons, index entries set to value.</summary>
        public void InitializePolygonSubdivisionInfos(int value)
        {
            int n = this.ar_Polys.Length;
            this.polySubdivisionInfos = new Polygon.SubdivisionInfo[n];
            this.polySubdivisionInfosParentPolyIndex = Filled(n, value);
            this.polySubdivisionInfosTopParentPolyIndex = Filled(n, value);
            // Sub-polygon index arrays start as null entries.
            this.polySubdivisionInfosSubPolyIndices = new int[n][];
        }

        private static int[] Filled(int length, int value)
        {
            int[] array = new int[length];
            // Every entry, including index 0, takes value.
            for (int i = 0; i < length; i++) array[i] = value;
            return array;
        }

        #endregion

        #region face layout, UV seams, picking helpers

        /// <summary>Set once a face layout pass failed; later passes only clear the layout.</summary>
        private bool flexiFaceLayoutFailed;

        /// <summary>Drops the rotated fans and explicit triangle faces of every polygon.</summary>
        public static void ClearPolygonFaceLayoutInfo(Component component)
        {
            // Offset 0 and no triangle list leave each polygon a plain fan from corner 0, the
            // layout CreateBaryBindingInfo uses when triFaces is null.
            for (int i = 0; i < component.ar_PolyVertexInfos.Length; i++)
            {
                component.ar_PolyVertexInfos[i].vertexOffset = 0;
                component.ar_PolyVertexInfos[i].triFaces = null;
            }
        }

        /// <summary>
        /// Resets the fan offset of the polygons (all when null) where it no longer fits: triangles
        /// and offsets outside the polygon's corner count.
        /// </summary>
        public void TidyUpPolyVertexOffset(ArrayList polys)
        {
            IEnumerable list = polys != null ? (IEnumerable)polys : this.ar_Polys;
            foreach (BasePolygon p in list)
            {
                // Polygons whose index lies outside the table are skipped.
                if (p == null || p.polyIndexInArray < 0 || p.polyIndexInArray >= this.ar_PolyVertexInfos.Length) continue;
                int n = this.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX;
                int offset = this.ar_PolyVertexInfos[p.polyIndexInArray].vertexOffset;
                // A triangle has a single fan, so its offset is always reset; for a pentagon an
                // offset of 7 or −1 becomes 0 while 0 to 4 are kept.
                if (n <= 3 || offset < 0 || offset >= n)
                    this.ar_PolyVertexInfos[p.polyIndexInArray].vertexOffset = 0;
            }
        }

        /// <summary>Marks every edge whose faces use different UV groups at an end as a UV seam.</summary>
        public void UpdateEdgesUVSeamInfo()
        {
            foreach (BaseEdge e in this.ar_Edges)
            {
                // Recomputed for every live edge; the cast requires each to be an Edge.
                if (e != null)
                    this.ar_EdgeModelingAidInfos[e.edgeIndexInArray].isUVSeamEdge = Edge.IsUVSeamEdge((Edge)e);
            }
            // Set after the pass so readers know the cached seam flags are filled.
            this.uvSeamInfoSet = true;
        }

        /// <summary>Screen depth of the nearest polygon hit, when the pick records it.</summary>
        public float nearestPolygonScrZ;

        /// <summary>Sample points around the brush circle when the paint point is searched.</summary>
        private static int ss_minNumPolys = 8;

        /// <summary>True when the world-space line through projPt along projDir passes the component's bounding sphere.</summary>
        public bool RayRunsThroughBoundingSphere(Vector3 projPt, Vector3 projDir)
        {
            // The mass centre is taken to world space through the frame's combined matrix, or the
            // identity without a frame.
            Matrix world = this.frame != null ? this.frame.CombinedTransformationMatrix : Matrix.Identity;
            Vector3 center = Vector3.TransformCoordinate(this.massCenter, world);
            // The longest scaled axis stretches the radius, so under non-uniform scaling the test
            // sphere still covers the transformed mesh bounds.
            float scale = Math.Max(Vector3.TransformNormal(Vector3.UnitX, world).Length(), Math.Max(Vector3.TransformNormal(Vector3.UnitY, world).Length(), Vector3.TransformNormal(Vector3.UnitZ, world).Length()));
            Vector3 dir = My3DUtil.NormalizeVector3(projDir);
            Vector3 toCenter = center - projPt;
            // The part of toCenter perpendicular to the line: projPt at the origin, direction
            // (0,0,1) and centre (3,4,10) give offAxis (3,4,0) of length 5, which passes a sphere
            // of radius 5 at scale 1. Only the perpendicular distance is tested, so a centre
            // behind projPt counts as well.
            Vector3 offAxis = toCenter - Vector3.Dot(toCenter, dir) * dir;
            return offAxis.Length() <= this.boundingRadius * scale;
        }

        /// <summary>
        /// Sorts the polygons into a grid of cubic cells over the component's local bounds, for
        /// ray picking through polygonCubicCellContainer.
        /// </summary>
        public void CreatePolygonCubicCellContainer()
        {
            // The bounds start inverted so the first live vertex sets both.
            Vector3 min = new Vector3(float.MaxValue), max = new Vector3(float.MinValue);
            for (int i = 0; i < this.ar_Vertexs.Length; i++)
            {
                if (this.ar_Vertexs[i] == null) continue;
                min = VMin(min, this.ar_VertexGeometryInfos[i].vPos_XXX);
                max = VMax(max, this.ar_VertexGeometryInfos[i].vPos_XXX);
            }
            // With no polygons, or no live vertex (min still above max), the container is dropped
            // instead of built.
            if (this.totalNumPolys == 0 || min.X > max.X)
            {
                this.polygonCubicCellContainer = null;
                return;
            }
            // Aims at about 8 polygons per cell: the cube root of polys/8, rounded up and clamped
            // to 1..32 per axis; 1000 polygons give 5 segments (125 cells), 300000 would give 34
            // and are capped at 32.
            int segs = Math.Max(1, Math.Min(32, (int)Math.Ceiling(Math.Pow(this.totalNumPolys / 8.0, 1.0 / 3.0))));
            Vector3 size = max - min;
            // A flat or single-point axis gets a 1e-4 extent, so the cell size and the CellIndex
            // division are never zero.
            size = new Vector3(Math.Max(size.X, 1e-4f), Math.Max(size.Y, 1e-4f), Math.Max(size.Z, 1e-4f));
            CubicCellContainer container = new CubicCellContainer(min, size.X / segs, size.Y / segs, size.Z / segs, segs, segs, segs);
            container.minX = min.X; container.minY = min.Y; container.minZ = min.Z;
            container.widthX = size.X; container.widthY = size.Y; container.widthZ = size.Z;
            ArrayList[,,] lists = new ArrayList[segs, segs, segs];
            foreach (BasePolygon p in this.ar_Polys)
            {
                if (p == null) continue;
                Vector3 pMin = new Vector3(float.MaxValue), pMax = new Vector3(float.MinValue);
                foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                {
                    pMin = VMin(pMin, this.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                    pMax = VMax(pMax, this.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                }
                // Each polygon's own bounding box picks its cell range, and the polygon goes into
                // every cell that box overlaps, so a large polygon can appear in many cells.
                int x0 = CellIndex(pMin.X, min.X, container.incX, segs), x1 = CellIndex(pMax.X, min.X, container.incX, segs);
                int y0 = CellIndex(pMin.Y, min.Y, container.incY, segs), y1 = CellIndex(pMax.Y, min.Y, container.incY, segs);
                int z0 = CellIndex(pMin.Z, min.Z, container.incZ, segs), z1 = CellIndex(pMax.Z, min.Z, container.incZ, segs);
                for (int i = x0; i <= x1; i++)
                    for (int j = y0; j <= y1; j++)
                        for (int k = z0; k <= z1; k++)
                        {
                            if (lists[i, j, k] == null) lists[i, j, k] = new ArrayList();
                            // Cells hold polygon indices, not polygon references.
                            lists[i, j, k].Add(p.polyIndexInArray);
                        }
            }
            container.polyCells = new CubicCellContainer.PolyCell[segs, segs, segs];
            for (int i = 0; i < segs; i++)
                for (int j = 0; j < segs; j++)
                    for (int k = 0; k < segs; k++)
                    {
                        CubicCellContainer.PolyCell cell = new CubicCellContainer.PolyCell();
                        // Empty cells get a zero-length array rather than null, and each cell's
                        // centre is the middle of its box.
                        cell.polys = lists[i, j, k] == null ? new int[0] : (int[])lists[i, j, k].ToArray(typeof(int));
                        cell.vCenter = min + new Vector3((i + 0.5f) * container.incX, (j + 0.5f) * container.incY, (k + 0.5f) * container.incZ);
                        container.polyCells[i, j, k] = cell;
                    }
            // polygonCubicCellContainer2 is not touched by this build.
            this.polygonCubicCellContainer = container;
        }

        private static Vector3 VMin(Vector3 a, Vector3 b)
        {
            return new Vector3(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z));
        }

        private static Vector3 VMax(Vector3 a, Vector3 b)
        {
            return new Vector3(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z));
        }

        private static int CellIndex(float value, float origin, float inc, int segs)
        {
            // Truncates and clamps: the maximum bound, which divides to exactly segs, lands in the
            // last cell, and values below the origin land in cell 0.
            return Math.Max(0, Math.Min(segs - 1, (int)((value - origin) / inc)));
        }

        #endregion


        #region drawing passes

        /// <summary>Vertex squares are drawn in vertex and skin mode on editable components.</summary>
        public bool CanRenderVertex2
        {
            get
            {
                // Needs a designer, a non-instance component, and vertex or skin mode.
                return this.modelDesigner != null && !this.IsInstance &&
                    (this.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex || this.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.skin);
            }
        }

        // Vertex squares of the UV buffers, one set per present target.
        public CustomVertex.TransformedColored[][] arRenderVerticesUV = new CustomVertex.TransformedColored[4][];
        /// <summary>
        /// Four slots, one for each present target index 0 to 3.
        /// </summary>
        public ushort[][] arRenderVerticesIndicesUV = new ushort[4][];

        /// <summary>Drops the edge render lists of a component that has no vertices left.</summary>
        private void ClearRedundantData()
        {
            // Every edge list becomes null and every count 0, so the next RenderEdges rebuilds
            // them from scratch.
            this.vertsPositionColored = null;
            this.renderEdgeIndicesShort = null;
            this.renderHardEdgeIndices = this.renderHardEdgeIndices2 = this.renderOpenEdgeIndices = this.renderUVSeamEdgeIndices = this.renderSubdEdgeIndices = this.renderEdgeIndicesSelected = null;
            this.renderHardEdgeIndicesInt = this.renderHardEdgeIndicesInt2 = this.renderOpenEdgeIndicesInt = this.renderUVSeamEdgeIndicesInt = this.renderSubdEdgeIndicesInt = this.renderEdgeIndicesSelectedInt = null;
            this.numRenderHardEdges = this.numRenderHardEdges2 = this.numRenderOpenEdges = this.numRenderUVSeamEdges = this.numRenderSubdEdges = this.numRenderEdgesSelected = 0;
            this.numRenderCreaseEdges = 0;
        }

        /// <summary>A subdivided level shows the edges of its base cage over the smooth surface.</summary>
        private void DrawBaseMeshScrLines()
        {
            // Only a shown, subdivided level draws its cage.
            if (!this.Subdivided || this.hidden) return;
            Component baseMesh = this.baseMeshComponent;
            // The base lists are rebuilt on every call, so the cage lines follow edits of the base
            // without a separate refresh.
            baseMesh.UpdateElementsRenderInfo();
            // The selected look follows the holder's Selected flag; without a holder the cage
            // draws as unselected, and the cast requires a CharacterHolder.
            baseMesh.RenderEdges(this.characterHolder != null && ((CharacterHolder)this.characterHolder).Selected);
        }

        /// <summary>Draws the component's visible vertices as screen squares in their weight colours.</summary>
        private void RenderVerticesInternal()
        {
            // Uses the target being drawn now, not the selected one.
            int target = ((AbstractGraphicWindow)modelDesigner.graphicWindow).CurrentPresentTargetIndex;
            float[] x = target == 1 ? ar_VertexScrPresentInfosScrX1 : target == 2 ? ar_VertexScrPresentInfosScrX2 : target == 3 ? ar_VertexScrPresentInfosScrX3 : ar_VertexScrPresentInfosScrX0;
            float[] y = target == 1 ? ar_VertexScrPresentInfosScrY1 : target == 2 ? ar_VertexScrPresentInfosScrY2 : target == 3 ? ar_VertexScrPresentInfosScrY3 : ar_VertexScrPresentInfosScrY0;
            float[] z = target == 1 ? ar_VertexScrPresentInfosScrZ1 : target == 2 ? ar_VertexScrPresentInfosScrZ2 : target == 3 ? ar_VertexScrPresentInfosScrZ3 : ar_VertexScrPresentInfosScrZ0;
            bool[] culled = target == 1 ? ar_VertexCullInfos1 : target == 2 ? ar_VertexCullInfos2 : target == 3 ? ar_VertexCullInfos3 : ar_VertexCullInfos0;
            // Half-size of at least 1 pixel.
            float size = Math.Max(1, AnimationDesignGraphicWindow.vertexSizeSet);
            ArrayList quads = new ArrayList();
            ArrayList indices = new ArrayList();
            for (int i = 0; i < this.ar_Vertexs.Length && i < x.Length; i++)
            {
                Vertex v = this.ar_Vertexs[i] as Vertex;
                // Null, hidden, culled and out-of-depth vertices are skipped; a z of 0 or less, or
                // 1 or more, lies outside the clip range. A culled array shorter than the vertex
                // array leaves the later vertices unculled.
                if (v == null || BaseVertex.IsHidden(v) || (i < culled.Length && culled[i]) || z[i] <= 0f || z[i] >= 1f) continue;
                int color = Vertex.GetDrawColor(v);
                int first = quads.Count;
                // Four corners at ±size around the screen point: at (100, 50) with size 3 the
                // square spans (97, 47) to (103, 53).
                quads.Add(new CustomVertex.TransformedColored(new Vector4(x[i] - size, y[i] - size, z[i], 1f), color));
                quads.Add(new CustomVertex.TransformedColored(new Vector4(x[i] + size, y[i] - size, z[i], 1f), color));
                quads.Add(new CustomVertex.TransformedColored(new Vector4(x[i] + size, y[i] + size, z[i], 1f), color));
                quads.Add(new CustomVertex.TransformedColored(new Vector4(x[i] - size, y[i] + size, z[i], 1f), color));
                // Two triangles (0,1,2) and (0,2,3) per square, offset by the square's first
                // corner.
                indices.Add(first); indices.Add(first + 1); indices.Add(first + 2);
                indices.Add(first); indices.Add(first + 2); indices.Add(first + 3);
            }
            // The count for this target is stored before the empty check, so a view with nothing
            // to draw records 0.
            this.numRenderVertices = quads.Count / 4;
            this.arNumRenderVertices[target] = this.numRenderVertices;
            if (this.numRenderVertices == 0) return;
            Device device = ((AbstractGraphicWindow)this.modelDesigner.graphicWindow).device;
            // 32-bit indices, so there is no vertex limit here as there is for the 16-bit edge
            // lists.
            device.DrawIndexedUserPrimitives<int, CustomVertex.TransformedColored>(PrimitiveType.TriangleList, 0, quads.Count, indices.Count / 3,
                (int[])indices.ToArray(typeof(int)), Format.Index32, (CustomVertex.TransformedColored[])quads.ToArray(typeof(CustomVertex.TransformedColored)), CustomVertex.TransformedColored.Size);
        }

        /// <summary>Draws only the vertex squares, when vertices are shown.</summary>
        public void RenderVertices()
        {
            if (this.hidden || !this.CanRenderVertex2) return;
            Device device = ((AbstractGraphicWindow)this.modelDesigner.graphicWindow).device;
            // Sets the pre-transformed coloured format and clears texture stage 0 so the squares
            // draw in their vertex colour alone.
            device.VertexFormat = CustomVertex.TransformedColored.Format;
            device.SetTexture(0, null);
            RenderVerticesInternal();
        }

        /// <summary>The second pass of the holder: the component without its vertex squares.</summary>
        public void RenderTwo()
        {
            // Same drawing with the vertex squares turned off.
            Render(false);
        }

        /// <summary>Draws the polygons as fan triangles in the polygon selection colour.</summary>
        public void RenderPolygons()
        {
            if (this.hidden || this.modelDesigner == null) return;
            ArrayList verts = new ArrayList();
            foreach (BasePolygon p in this.ar_Polys)
            {
                // Every non-hidden polygon is added, selected or not.
                if (p == null || p.hidden) continue;
                BaseVertex[] pv = BasePolygon.GetVertexArray(p);
                // A fan from corner 0: an n-corner polygon gives n−2 triangles, e.g. a pentagon
                // gives (0,1,2), (0,2,3) and (0,3,4); fewer than three corners add none.
                for (int k = 1; k + 1 < pv.Length; k++)
                {
                    verts.Add(new CustomVertex.PositionColored(this.ar_VertexGeometryInfos[pv[0].vertexIndexInArray].vPos_XXX, polygonSelectionColor));
                    verts.Add(new CustomVertex.PositionColored(this.ar_VertexGeometryInfos[pv[k].vertexIndexInArray].vPos_XXX, polygonSelectionColor));
                    verts.Add(new CustomVertex.PositionColored(this.ar_VertexGeometryInfos[pv[k + 1].vertexIndexInArray].vPos_XXX, polygonSelectionColor));
                }
            }
            // With no triangles no device call is made.
            if (verts.Count == 0) return;
            Device device = ((AbstractGraphicWindow)this.modelDesigner.graphicWindow).device;
            // Positions are in object space, so the world transform is set to the frame's combined
            // matrix (identity without a frame) before the draw.
            device.SetTransform(TransformState.World, this.frame != null ? this.frame.CombinedTransformationMatrix : Matrix.Identity);
            device.DrawUserPrimitives(PrimitiveType.TriangleList, verts.Count / 3, (CustomVertex.PositionColored[])verts.ToArray(typeof(CustomVertex.PositionColored)));
        }

        /// <summary>Draws all visible edges in the normal colour, then the hard, open, seam, subdivision and selected edges.</summary>
        public void RenderEdges(bool isObjectSelected)
        {
            if (this.hidden || this.modelDesigner == null) return;
            // Builds the lists on first use.
            if (this.vertsPositionColored == null)
            {
                UpdateElementsRenderInfo();
            }
            if (this.vertsPositionColored == null) return;
            Device dev = ((AbstractGraphicWindow)modelDesigner.graphicWindow).device;
            float zOffsetScaler = 1f;
            System.Drawing.Color colorNormalEdge = GetNormalEdgeColor();
            // While navigation hides subobjects, the full edge list is skipped, but
            // RenderMiscEdges below still runs.
            if (!HideSubobjectsOnViewPortNavigation)
            {
                bool sixteenBit = this.renderEdgeIndicesShort != null;
                int[] allInt = null;
                int numEdges = sixteenBit ? this.renderEdgeIndicesShort.Length / 2 : 0;
                // With no 16-bit list (too many vertices), a 32-bit list is built from the visible
                // edges here on every draw.
                if (!sixteenBit)
                {
                    ArrayList pairs = new ArrayList();
                    foreach (BaseEdge e in this.ar_Edges)
                    {
                        if (e != null && !BaseEdge.IsHidden(e))
                            pairs.Add(new int[] { BaseEdge.GetVertA(e).vertexIndexInArray, BaseEdge.GetVertB(e).vertexIndexInArray });
                    }
                    ToEdgeIndices(pairs, false, out allInt);
                    numEdges = pairs.Count;
                }
                if (numEdges > 0)
                {
                    // A line list of numEdges primitives over all vertsPositionColored entries, in
                    // the normal colour with vertex colours off.
                    DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorNormalEdge, false, this.vertsPositionColored.Length, numEdges,
                        sixteenBit ? (object)this.renderEdgeIndicesShort : allInt, sixteenBit, this.vertsPositionColored, isObjectSelected);
                }
            }
            // The remaining edge kinds are drawn after the normal lines, whether or not navigation
            // hides those.
            RenderMiscEdges(dev, null, null, null, zOffsetScaler, isObjectSelected, colorNormalEdge);
        }

        /// <summary>
        /// Marks every vertex, edge and polygon of the view as camera facing; the facing pass then
        /// clears the entries that turn away.
        /// </summary>
        private void PresetElementCameraFacingStatus(int presentTargetIndex)
        {
            // Picks the target's three facing arrays; an index other than 1 to 3 uses set 0.
            bool[] v = presentTargetIndex == 1 ? ar_VertexCameraFacingInfos1 : presentTargetIndex == 2 ? ar_VertexCameraFacingInfos2 : presentTargetIndex == 3 ? ar_VertexCameraFacingInfos3 : ar_VertexCameraFacingInfos0;
            bool[] e = presentTargetIndex == 1 ? ar_EdgeCameraFacingInfos1 : presentTargetIndex == 2 ? ar_EdgeCameraFacingInfos2 : presentTargetIndex == 3 ? ar_EdgeCameraFacingInfos3 : ar_EdgeCameraFacingInfos0;
            bool[] p = presentTargetIndex == 1 ? ar_PolygonCameraFacingInfos1 : presentTargetIndex == 2 ? ar_PolygonCameraFacingInfos2 : presentTargetIndex == 3 ? ar_PolygonCameraFacingInfos3 : ar_PolygonCameraFacingInfos0;
            // Every entry starts true, the state the facing pass then narrows.
            for (int i = 0; i < v.Length; i++) v[i] = true;
            for (int i = 0; i < e.Length; i++) e[i] = true;
            for (int i = 0; i < p.Length; i++) p[i] = true;
        }

        #endregion


        #region borders, instances, copies

        /// <summary>
        /// Selects the given borders (their edges) with the operator the keys give: toggle,
        /// exclude, include, or replace when none is set; then marks the component's borders
        /// whose edges are all selected.
        /// </summary>
        public void MergeBorderSelection(ArrayList borders, bool toggle, bool exclude, bool include)
        {
            // Precedence is toggle, then exclude, then include: toggle and exclude both set give
            // toggle, and no key gives replace.
            ModelDesigner.SelectionOperator op = toggle ? ModelDesigner.SelectionOperator.toggle
                : exclude ? ModelDesigner.SelectionOperator.exclude
                : include ? ModelDesigner.SelectionOperator.include
                : ModelDesigner.SelectionOperator.replace;
            // The edges of all given borders are merged in one call, so the operator applies once
            // to the combined set.
            ArrayList edges = new ArrayList();
            foreach (Border b in borders)
            {
                edges.AddRange(b.edges);
            }
            MergeEdgeSelection(edges, op);
            // Reads this.borders, which BuildBorders must have filled; a border counts as selected
            // only when it has edges and all of them are selected, so a partly selected border
            // ends unselected.
            foreach (Border b in this.borders)
            {
                bool all = b.edges.Count > 0;
                foreach (BaseEdge e in b.edges)
                {
                    if (!e.selected) { all = false; break; }
                }
                b.selected = all;
            }
        }

        /// <summary>
        /// Makes this component an instance of source: wrappers of the source's vertices, edges and
        /// polygons at the same indices, so the source's index tables address this component's
        /// per-element screen arrays.
        /// </summary>
        public void BuildIntanceContents(Component source)
        {
            // Own elements are dropped first; the instance then shares the source's frame object,
            // so moving the source's frame moves the instance too.
            this.ClearSubobjectArrays();
            this.instanceSourceComponent = source;
            this.frame = source.frame;
            // Same array sizes as the source, so index i addresses the matching element in both.
            int nv = source.ar_Vertexs.Length, ne = source.ar_Edges.Length, np = source.ar_Polys.Length;
            this.AllocateNewGeometryInMemory(nv, ne, np);
            for (int i = 0; i < nv; i++)
            {
                // Null source slots stay null here as well, keeping indices aligned; the totals
                // count live wrappers only.
                if (source.ar_Vertexs[i] == null) continue;
                InstanceVertex iv = new InstanceVertex(this, (Vertex)source.ar_Vertexs[i]);
                iv.vertexIndexInArray = i;
                this.ar_Vertexs[i] = iv;
                this.totalNumVertexs++;
            }
            for (int i = 0; i < ne; i++)
            {
                if (source.ar_Edges[i] == null) continue;
                InstanceEdge ie = new InstanceEdge(this, (Edge)source.ar_Edges[i]);
                ie.edgeIndexInArray = i;
                this.ar_Edges[i] = ie;
                this.totalNumEdges++;
            }
            for (int i = 0; i < np; i++)
            {
                if (source.ar_Polys[i] == null) continue;
                this.ar_Polys[i] = new InstancePolygon(this, (Polygon)source.ar_Polys[i], i);
                this.totalNumPolys++;
            }
            // The last indices are the array ends, even when trailing slots are null.
            this.lastVertexIndex = nv - 1;
            this.lastEdgeIndex = ne - 1;
            this.lastPolyIndex = np - 1;
            // Scene arrays are sized last, once the element arrays have their final length.
            UpdateElementSceneInfoDataHolder();
        }

        /// <summary>Replaces the contents of target with a copy of this component, sharing materials and groups.</summary>
        public void Copy(Component target)
        {
            // The target is emptied, isolated vertices included, without rebuilding its mesh,
            // since the copy fills it straight after.
            target.Clear(true, false);
            // The identity matrix keeps this component's positions as they are in the copy.
            CopyContents(this, target, Matrix.Identity, -1, null, null, null, null);
        }

        #endregion


        #region lattice

        /// <summary>
        /// Moves points given in the lattice's rest space through its deformation: each point is
        /// evaluated at its normalised position in the rest box (length, height, width along X, Y,
        /// Z); a point outside the box keeps its offset from the nearest box point.
        /// </summary>
        public static void PerformLatticeTransform(Component cLattice, Vector3[] positions, ReferenceFloat refProcessCount)
        {
            // Grid counts per axis, passed on to evalTrivariate.
            int numX = cLattice.ar_LatticeVertexs.GetLength(0), numY = cLattice.ar_LatticeVertexs.GetLength(1), numZ = cLattice.ar_LatticeVertexs.GetLength(2);
            Vector3 size = new Vector3(cLattice.lattice_length, cLattice.lattice_height, cLattice.lattice_width);
            // The rest box is centred on the origin, so its minimum corner is −size/2.
            Vector3 min = -0.5f * size;
            for (int i = 0; i < positions.Length; i++)
            {
                Vector3 local = positions[i] - min;
                // Normalised coordinates: in a box of size (2,2,2), point (0,0,0) has local
                // (1,1,1) and t = (0.5, 0.5, 0.5).
                Vector3 t = new Vector3(Ratio(local.X, size.X), Ratio(local.Y, size.Y), Ratio(local.Z, size.Z));
                Vector3 tClamped = new Vector3(Math.Max(0f, Math.Min(1f, t.X)), Math.Max(0f, Math.Min(1f, t.Y)), Math.Max(0f, Math.Min(1f, t.Z)));
                // The part beyond the box: point (2,0,0) in that box gives t.X = 1.5, clamped to
                // 1, so outside = (3−2, 0, 0) = (1,0,0), added to the deformed boundary point.
                Vector3 outside = local - new Vector3(tClamped.X * size.X, tClamped.Y * size.Y, tClamped.Z * size.Z);
                positions[i] = cLattice.evalTrivariate(tClamped.X, tClamped.Y, tClamped.Z, numX, numY, numZ) + outside;
                // Each point adds one third to the progress count, so three such passes over the
                // same points add one per point.
                if (refProcessCount != null) refProcessCount.f += 0.33333334f;
            }
        }

        private static float Ratio(float value, float extent)
        {
            // A zero extent gives 0, so along a flat lattice axis every point maps to t = 0 and
            // keeps its whole offset as the outside part.
            return extent > 0f ? value / extent : 0f;
        }

        /// <summary>
        /// Lays the lattice points out as line strips along each dimension (X rows indexed
        /// [dim1, dim2], Y rows [dim2, dim0], Z rows [dim0, dim1]) and sizes the index lists and
        /// the point-square buffers.
        /// </summary>
        public void BuildLatticeLineverts()
        {
            int nx = this.ar_LatticeVertexs.GetLength(0), ny = this.ar_LatticeVertexs.GetLength(1), nz = this.ar_LatticeVertexs.GetLength(2);
            // Reallocates only when a lattice dimension changed; otherwise only positions are
            // rewritten below.
            if (this.latticeLinevertsX == null || this.latticeLinevertsX.GetLength(0) != ny || this.latticeLinevertsX.GetLength(1) != nz ||
                this.latticeLinevertsY.GetLength(0) != nz || this.latticeLinevertsY.GetLength(1) != nx ||
                this.latticeLinevertsZ.GetLength(0) != nx || this.latticeLinevertsZ.GetLength(1) != ny ||
                this.latticeLinevertsX[0, 0].Length != nx)
            {
                this.latticeLinevertsX = new CustomVertex.PositionColored[ny, nz][];
                this.latticeLinevertsY = new CustomVertex.PositionColored[nz, nx][];
                this.latticeLinevertsZ = new CustomVertex.PositionColored[nx, ny][];
                for (int j = 0; j < ny; j++) for (int i = 0; i < nz; i++) this.latticeLinevertsX[j, i] = new CustomVertex.PositionColored[nx];
                for (int i = 0; i < nz; i++) for (int j = 0; j < nx; j++) this.latticeLinevertsY[i, j] = new CustomVertex.PositionColored[ny];
                for (int i = 0; i < nx; i++) for (int j = 0; j < ny; j++) this.latticeLinevertsZ[i, j] = new CustomVertex.PositionColored[nz];
                // One index pair per segment: n points give n−1 segments and 2(n−1) entries, only
                // sized here. A 3×2×2 lattice gives X rows of 3 points in a 2×2 grid and
                // lineIndicesX of length 4.
                this.lineIndicesX = new short[2 * Math.Max(0, nx - 1)];
                this.lineIndicesY = new short[2 * Math.Max(0, ny - 1)];
                this.lineIndicesZ = new short[2 * Math.Max(0, nz - 1)];
                // Four square corners and six indices per lattice point, the same layout as the
                // vertex squares: 3×2×2 points give 48 corners and 72 indices.
                this.renderVertices_Lattice = new CustomVertex.TransformedColored[4 * nx * ny * nz];
                this.renderVerticesIndices_Lattice = new int[6 * nx * ny * nz];
            }
            // Each row walks one axis: X row [y, z] element k is point [k, y, z]; Y row [z, x]
            // element k is point [x, k, z]; Z row [x, y] element k is point [x, y, k].
            for (int j = 0; j < ny; j++) for (int i = 0; i < nz; i++) for (int k = 0; k < nx; k++) this.latticeLinevertsX[j, i][k].Position = this.ar_LatticeVertexs[k, j, i].vPos;
            for (int i = 0; i < nz; i++) for (int j = 0; j < nx; j++) for (int k = 0; k < ny; k++) this.latticeLinevertsY[i, j][k].Position = this.ar_LatticeVertexs[j, k, i].vPos;
            for (int i = 0; i < nx; i++) for (int j = 0; j < ny; j++) for (int k = 0; k < nz; k++) this.latticeLinevertsZ[i, j][k].Position = this.ar_LatticeVertexs[i, j, k].vPos;
        }

        /// <summary>
        /// Binds vertex vertIndex of the bound component to the triangle of poly the last pick ray
        /// hit: the target position and its hit point in the face component's space, the signed
        /// distance to the triangle's plane, the rest position and the weight; the triangle's
        /// corners go to its face record.
        /// </summary>
        private static void CreateBaryBindingInfo(int vertIndex, Polygon poly, Vector3 vPosOriginal, Vector3 vTargetWorld, float weight, ComponentBaryBindingInfo cbi)
        {
            BaseComponent face = cbi.component_Face;
            int p = poly.polyIndexInArray;
            // The triangle within the polygon that the last ray intersection test recorded.
            int faceIndex = ((Component)face).ar_PolygonScrPresentInfos[p].rayIntersetFaceIndex;
            PolyVertexInfo info = face.ar_PolyVertexInfos[p];
            int n = info.numVertexs_XXX;
            int s0, s1, s2;
            // An explicit triangle list takes precedence over the fan layout.
            if (info.triFaces != null)
            {
                s0 = info.triFaces[faceIndex].pt0; s1 = info.triFaces[faceIndex].pt1; s2 = info.triFaces[faceIndex].pt2;
            }
            else
            {
                // Fan triangle faceIndex starting at the offset corner: n = 5, offset 2, faceIndex
                // 1 give slots 2, 4 and 0.
                s0 = info.vertexOffset % n; s1 = (faceIndex + 1 + info.vertexOffset) % n; s2 = (faceIndex + 2 + info.vertexOffset) % n;
            }
            // Corner slots become vertex indices of the face component.
            int i0 = PolyCorner(info, s0), i1 = PolyCorner(info, s1), i2 = PolyCorner(info, s2);
            Vector3 v0 = face.ar_VertexGeometryInfos[i0].vPos_XXX, v1 = face.ar_VertexGeometryInfos[i1].vPos_XXX, v2 = face.ar_VertexGeometryInfos[i2].vPos_XXX;
            // The target point moves into the face component's object space through the inverse of
            // its combined matrix.
            Vector3 target = Vector3.TransformCoordinate(vTargetWorld, Matrix.Invert(face.frame.CombinedTransformationMatrix));
            // The normal comes from (v2−v0)×(v1−v0); dist is signed along it, so its sign tells
            // which side of the triangle's plane the target lies on.
            Vector3 faceNorm = My3DUtil.NormalizeVector3(Vector3.Cross(v2 - v0, v1 - v0));
            float dist = Vector3.Dot(target - v0, faceNorm);
            // The foot of the perpendicular on the plane; it can lie outside the triangle itself.
            Vector3 onFace = target - dist * faceNorm;
            cbi.ar_VertexBaryBindingInfos[vertIndex].vPos = target;
            cbi.ar_VertexBaryBindingInfos[vertIndex].distToFace = dist;
            cbi.ar_VertexBaryBindingInfos[vertIndex].intersectPt = onFace;
            cbi.ar_VertexBaryBindingInfos[vertIndex].distToIntersectPt = Math.Abs(dist);
            cbi.ar_VertexBaryBindingInfos[vertIndex].vPosOriginal = vPosOriginal;
            cbi.ar_VertexBaryBindingInfos[vertIndex].weight = weight;
            // Global triangle index: faceIndex plus n−2 triangles for each earlier polygon;
            // polygons of 4, 5 and 3 corners with a hit on triangle 0 of the third give 0 + 2 + 3
            // = 5.
            int mappedIndex = faceIndex;
            for (int q = 0; q < p; q++) mappedIndex += face.ar_PolyVertexInfos[q].numVertexs_XXX - 2;
            cbi.ar_FaceBaryBindingInfos[mappedIndex].vertA = i0;
            cbi.ar_FaceBaryBindingInfos[mappedIndex].vertB = i1;
            cbi.ar_FaceBaryBindingInfos[mappedIndex].vertC = i2;
            cbi.ar_FaceBaryBindingInfos[mappedIndex].vPosA = v0;
            cbi.ar_FaceBaryBindingInfos[mappedIndex].vPosB = v1;
            cbi.ar_FaceBaryBindingInfos[mappedIndex].vPosC = v2;
            // The per-triangle list is created on first use; several vertices can bind to the same
            // triangle.
            if (cbi.bindingVertexIndices[mappedIndex] == null) cbi.bindingVertexIndices[mappedIndex] = new ArrayList();
            cbi.bindingVertexIndices[mappedIndex].Add(vertIndex);
        }

        private static int PolyCorner(PolyVertexInfo info, int slot)
        {
            // Slots 0 to 3 are fields and slot 4 onward indexes vertexsExtended, so slot 6 reads
            // vertexsExtended[2].
            return slot == 0 ? info.vertex0 : slot == 1 ? info.vertex1 : slot == 2 ? info.vertex2 : slot == 3 ? info.vertex3 : info.vertexsExtended[slot - 4];
        }

        /// <summary>Gives every lattice line vertex the colour.</summary>
        public void UpdateLatticeLinevertsData(int color)
        {
            // Covers all three row sets; BuildLatticeLineverts must have run so none of them is
            // null.
            foreach (CustomVertex.PositionColored[,][] rows in new[] { this.latticeLinevertsX, this.latticeLinevertsY, this.latticeLinevertsZ })
            {
                foreach (CustomVertex.PositionColored[] row in rows)
                {
                    for (int k = 0; k < row.Length; k++) row[k].Color = color;
                }
            }
        }

        /// <summary>Projects the lattice points into each present target (scrPt0..scrPt3).</summary>
        public void UpdateLatticeVertexScreenPositionInfo()
        {
            AbstractGraphicWindow gw = (AbstractGraphicWindow)this.modelDesigner.graphicWindow;
            Matrix world = this.frame != null ? this.frame.CombinedTransformationMatrix : Matrix.Identity;
            // At most four targets, matching scrPt0 to scrPt3.
            int numTargets = Math.Min(4, gw.presentTargets.Count);
            foreach (LatticeVertex lv in this.ar_LatticeVertexs)
            {
                // The world transform is done once per point and shared by all targets.
                Vector3 w = Vector3.TransformCoordinate(lv.vPos, world);
                for (int t = 0; t < numTargets; t++)
                {
                    AbstractGraphicWindow.PresentTarget target = gw.presentTargets[t] as AbstractGraphicWindow.PresentTarget;
                    // A target without a cursor clerk leaves the point's earlier screen position
                    // in place.
                    if (target == null || target.cursorClerk == null) continue;
                    Vector3 sp = target.cursorClerk.GetScreenPtWithZFromWorldSpacePt(w);
                    if (t == 0) lv.scrPt0 = sp; else if (t == 1) lv.scrPt1 = sp; else if (t == 2) lv.scrPt2 = sp; else lv.scrPt3 = sp;
                }
            }
        }

        /// <summary>
        /// Symmetry display colour of a lattice point by its side of the symmetry plane: the middle
        /// colour on the plane, the selected colour on the positive side, the zero-weight colour on
        /// the negative side.
        /// </summary>
        public int GetSymmetryLatticeVertexColor(LatticeVertex lv)
        {
            // A symmetryAxis outside 0 to 2 gives the normal vertex colour.
            if (this.symmetryAxis < 0 || this.symmetryAxis > 2) return Vertex.vertexNormalColor;
            float c = this.symmetryAxis == 0 ? lv.vPos.X : this.symmetryAxis == 1 ? lv.vPos.Y : lv.vPos.Z;
            float extent = this.symmetryAxis == 0 ? this.lattice_length : this.symmetryAxis == 1 ? this.lattice_height : this.lattice_width;
            // The on-plane tolerance grows with the lattice extent along the axis, and is at least
            // refValBig_Lattice for extents up to 1.
            if (Math.Abs(c) <= (float)refValBig_Lattice * Math.Max(1f, extent)) return Vertex.MiddleWeightColor.ToArgb();
            return c > 0f ? Vertex.SelectedColor.ToArgb() : Vertex.ZeroWeightColor.ToArgb();
        }

        /// <summary>Applies op with the given lattice points to the lattice point selection (weight 1 is selected).</summary>
        public void MergeLatticeVertexSelection(ArrayList latticeVerts, ModelDesigner.SelectionOperator op)
        {
            Hashtable inList = new Hashtable();
            // Hashtable keys are object references, so membership is by identity.
            if (latticeVerts != null) foreach (object o in latticeVerts) if (o != null) inList[o] = true;
            foreach (LatticeVertex lv in this.ar_LatticeVertexs)
            {
                // Only a weight of exactly 1 counts as selected; partial weights read as
                // unselected, and every point ends at 0 or 1.
                lv.weight = ApplySelectionOperator(lv.weight == 1f, inList.ContainsKey(lv), op) ? 1f : 0f;
            }
            // Without changeFlags the weights still change but no change is flagged.
            if (this.changeFlags != null) this.changeFlags.subObjectSelectionChanged = true;
        }

        #endregion

        #region selection rectangles

        /// <summary>The selection rectangles that have an area; empty ones are dropped.</summary>
        private System.Drawing.RectangleF[] GetValidScrRectangles(System.Drawing.RectangleF[] rects)
        {
            ArrayList valid = new ArrayList();
            if (rects != null)
            {
                foreach (System.Drawing.RectangleF r in rects)
                {
                    // A rectangle with zero or negative width or height, such as 10×0, is dropped.
                    if (r.Width > 0f && r.Height > 0f) valid.Add(r);
                }
            }
            return (System.Drawing.RectangleF[])valid.ToArray(typeof(System.Drawing.RectangleF));
        }

        /// <summary>
        /// True when the edge's projection on the selected view touches a rectangle; with
        /// orIntersects false both ends must lie inside.
        /// </summary>
        private bool RectsContainsOrIntersectsWithEdge(BaseEdge edge, System.Drawing.RectangleF boundingRect, System.Drawing.RectangleF[] rects, bool orIntersects)
        {
            float[] scrX, scrY;
            // Screen arrays of the selected view, not the one being drawn.
            GetSelectedVertexScrArrays(out scrX, out scrY);
            int a = BaseEdge.GetVertA(edge).vertexIndexInArray, b = BaseEdge.GetVertB(edge).vertexIndexInArray;
            if (orIntersects)
            {
                // Coordinates are truncated to whole pixels for the line test.
                return My3DUtil.RectsContainsOrIntersectsWithLine((int)scrX[a], (int)scrY[a], (int)scrX[b], (int)scrY[b], boundingRect, rects);
            }
            System.Drawing.PointF[] pts = { new System.Drawing.PointF(scrX[a], scrY[a]), new System.Drawing.PointF(scrX[b], scrY[b]) };
            // Containment uses the float points together with the edge's bounding box.
            return My3DUtil.RectsContainsAllPoints(pts, Math.Min(pts[0].X, pts[1].X), Math.Max(pts[0].X, pts[1].X), Math.Min(pts[0].Y, pts[1].Y), Math.Max(pts[0].Y, pts[1].Y), boundingRect, rects);
        }

        /// <summary>
        /// True when the polygon's screen outline (of iPoly for an instance) touches a rectangle:
        /// a corner inside, an outline side crossing, or a rectangle lying inside the outline. With
        /// orIntersects false every corner must lie inside.
        /// </summary>
        private bool RectsContainsOrIntersectsWithPoly(Polygon poly, InstancePolygon iPoly, System.Drawing.Region regionScr, System.Drawing.RectangleF boundingRect, System.Drawing.RectangleF[] rects, bool orIntersects)
        {
            // An instance polygon's own index selects the instance's screen info rather than the
            // source's.
            int index = iPoly != null ? iPoly.polyIndexInArray : poly.polyIndexInArray;
            ComputePolygonScrPoints(index);
            PolygonScrPresentInfo info = this.ar_PolygonScrPresentInfos[index];
            // A polygon with no screen points is never hit.
            if (info.numScrPts == 0) return false;
            System.Drawing.PointF[] pts = new System.Drawing.PointF[info.numScrPts];
            for (int i = 0; i < pts.Length; i++)
            {
                // Points 0 to 3 are fields; the rest come from extraScrPts starting at index 4.
                pts[i] = i == 0 ? info.scrPt0 : i == 1 ? info.scrPt1 : i == 2 ? info.scrPt2 : i == 3 ? info.scrPt3 : info.extraScrPts[i - 4];
            }
            float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
            foreach (System.Drawing.PointF pt in pts)
            {
                minX = Math.Min(minX, pt.X); maxX = Math.Max(maxX, pt.X);
                minY = Math.Min(minY, pt.Y); maxY = Math.Max(maxY, pt.Y);
            }
            if (!orIntersects)
            {
                return My3DUtil.RectsContainsAllPoints(pts, minX, maxX, minY, maxY, boundingRect, rects);
            }
            // Quick reject when the outline's box misses the bounding rectangle.
            if (!boundingRect.IntersectsWith(System.Drawing.RectangleF.FromLTRB(minX, minY, maxX, maxY)))
            {
                return false;
            }
            for (int i = 0; i < pts.Length; i++)
            {
                // The modulo closes the outline from the last point back to the first.
                System.Drawing.PointF p0 = pts[i], p1 = pts[(i + 1) % pts.Length];
                if (My3DUtil.RectsContainsOrIntersectsWithLine((int)p0.X, (int)p0.Y, (int)p1.X, (int)p1.Y, boundingRect, rects))
                {
                    return true;
                }
            }
            // A rectangle wholly inside the outline crosses no side and contains no corner, so
            // testing one of its corners against the outline catches that case.
            foreach (System.Drawing.RectangleF r in rects)
            {
                if (PointInOutline(pts, r.Left, r.Top)) return true;
            }
            return false;
        }

        private static bool PointInOutline(System.Drawing.PointF[] pts, float x, float y)
        {
            bool inside = false;
            // Even-odd crossing test along a ray to the right: for square
            // (0,0),(10,0),(10,10),(0,10) and point (5,5) only the side at x = 10 lies to the
            // right, one crossing, so inside. The straddle check before the division keeps the two
            // Y values different, so it never divides by zero.
            for (int i = 0, j = pts.Length - 1; i < pts.Length; j = i++)
            {
                if ((pts[i].Y > y) != (pts[j].Y > y) &&
                    x < (pts[j].X - pts[i].X) * (y - pts[i].Y) / (pts[j].Y - pts[i].Y) + pts[i].X)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        private void GetSelectedVertexScrArrays(out float[] scrX, out float[] scrY)
        {
            // Uses the selected target, not the one being drawn.
            int target = this.modelDesigner.graphicWindow.SelectedPresentTargetIndex;
            scrX = target == 1 ? ar_VertexScrPresentInfosScrX1 : target == 2 ? ar_VertexScrPresentInfosScrX2 : target == 3 ? ar_VertexScrPresentInfosScrX3 : ar_VertexScrPresentInfosScrX0;
            scrY = target == 1 ? ar_VertexScrPresentInfosScrY1 : target == 2 ? ar_VertexScrPresentInfosScrY2 : target == 3 ? ar_VertexScrPresentInfosScrY3 : ar_VertexScrPresentInfosScrY0;
        }

        #endregion

        private partial class ElementCullSetter
        {
            // Set by each job when its slice is finished.
            public bool RenderThreadActionDone;
            // Vertex-square job: the slice's offset into vertsToSetRender, the target buffers,
            // square half sizes and colours, and the UV buffer set m.
            public int vertexIndexStart;
            public CustomVertex.TransformedColored[] renderVerticesTemp;
            /// <summary>
            /// 16-bit and 32-bit index targets for the squares; SetRenderVerticesInt writes the
            /// 32-bit one.
            /// </summary>
            public ushort[] renderVerticesIndicesTemp;
            public int[] renderVerticesIndicesTempInt;
            public float vertImageSize;
            public float vertImageSizeUV;
            public int vertColorUV;
            public int m;

            private Matrix WorldMatrix
            {
                // Identity without a frame; read afresh on each access.
                get { return this.component.frame != null ? this.component.frame.CombinedTransformationMatrix : Matrix.Identity; }
            }

            /// <summary>Stores the eye-advanced world render position of the slice's vertices.</summary>
            private void AdvanceVerticesInView()
            {
                AbstractGraphicWindow gw = (AbstractGraphicWindow)modelDesigner.graphicWindow;
                Matrix world = WorldMatrix;
                // A slice covers [startPosition, endPosition) of its vertex list.
                for (int i = this.startPosition; i < this.endPosition; i++)
                {
                    BaseVertex v = this.vertsToAdvanceInview[i];
                    Vector3 pos = Vector3.TransformCoordinate(this.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, world);
                    // The result is stored by vertex index in the rendering infos.
                    this.component.ar_VertexRenderingInfos[v.vertexIndexInArray].worldPositionRender = Curve.AdvanceVertexRenderPositionInView(pos, gw, false, false, false, false, false);
                }
                this.RenderThreadActionDone = true;
            }

            /// <summary>Projects the slice's vertices into the present target's screen arrays.</summary>
            private void UpdateVertexScreenPosition()
            {
                AbstractGraphicWindow gw = (AbstractGraphicWindow)modelDesigner.graphicWindow;
                // A target index past the present targets ends the job before the loop, without
                // setting RenderThreadActionDone.
                if (this.presentTargetIndex >= gw.presentTargets.Count) return;
                AbstractGraphicWindow.PresentTarget target = (AbstractGraphicWindow.PresentTarget)gw.presentTargets[this.presentTargetIndex];
                int t = this.presentTargetIndex;
                Component c = this.component;
                float[] x = t == 1 ? c.ar_VertexScrPresentInfosScrX1 : t == 2 ? c.ar_VertexScrPresentInfosScrX2 : t == 3 ? c.ar_VertexScrPresentInfosScrX3 : c.ar_VertexScrPresentInfosScrX0;
                float[] y = t == 1 ? c.ar_VertexScrPresentInfosScrY1 : t == 2 ? c.ar_VertexScrPresentInfosScrY2 : t == 3 ? c.ar_VertexScrPresentInfosScrY3 : c.ar_VertexScrPresentInfosScrY0;
                float[] z = t == 1 ? c.ar_VertexScrPresentInfosScrZ1 : t == 2 ? c.ar_VertexScrPresentInfosScrZ2 : t == 3 ? c.ar_VertexScrPresentInfosScrZ3 : c.ar_VertexScrPresentInfosScrZ0;
                Matrix world = WorldMatrix;
                for (int i = this.startPosition; i < this.endPosition; i++)
                {
                    int vi = this.verticesToUpdateScreenPosition[i].vertexIndexInArray;
                    // Object space to world through the frame, then to screen with depth through
                    // the target's cursor clerk.
                    Vector3 sp = target.cursorClerk.GetScreenPtWithZFromWorldSpacePt(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[vi].vPos_XXX, world));
                    x[vi] = sp.X; y[vi] = sp.Y; z[vi] = sp.Z;
                }
                this.RenderThreadActionDone = true;
            }

            /// <summary>Refreshes the draw colour of the slice's vertices.</summary>
            private void UpdateSubobjectRenderData()
            {
                for (int i = this.startPosition; i < this.endPosition; i++)
                {
                    // Entries that are not Vertex are skipped.
                    Vertex v = this.verticesToUpdateSubobjectRenderData[i] as Vertex;
                    if (v != null)
                        this.component.ar_VertexRenderingInfos[v.vertexIndexInArray].color = Vertex.GetDrawColor(v);
                }
                this.RenderThreadActionDone = true;
            }

            // The facing, visibility and cull passes work on the whole component per view; the
            // first slice runs them, the other slices of the same job have nothing left to do.
            private void SetPolygonFacingStatus()
            {
                // Only the slice that starts at 0 runs the whole-component pass; the others just
                // report done.
                if (this.startPosition == 0)
                    this.component.UpdateFaceFacingStatus_ForSideThread(this.presentTargetIndex);
                this.RenderThreadActionDone = true;
            }

            private void SetFaceVisibleStatus()
            {
                if (this.startPosition == 0)
                    this.component.UpdateFaceVisibleStatus_ForSideThread(this.presentTargetIndex, ((CharacterHolder)this.component.characterHolder).creating);
                this.RenderThreadActionDone = true;
            }

            private void SetCullStatusFromFaceVisiblity()
            {
                if (this.startPosition == 0)
                    this.component.UpdateCullStatusByFaceVisiblility_ForSideThread(this.presentTargetIndex);
                this.RenderThreadActionDone = true;
            }

            /// <summary>As SetRenderVertices, for buffers too large for 16-bit indices.</summary>
            private void SetRenderVerticesInt()
            {
                int t = this.presentTargetIndex;
                Component c = this.component;
                float[] x = t == 1 ? c.ar_VertexScrPresentInfosScrX1 : t == 2 ? c.ar_VertexScrPresentInfosScrX2 : t == 3 ? c.ar_VertexScrPresentInfosScrX3 : c.ar_VertexScrPresentInfosScrX0;
                float[] y = t == 1 ? c.ar_VertexScrPresentInfosScrY1 : t == 2 ? c.ar_VertexScrPresentInfosScrY2 : t == 3 ? c.ar_VertexScrPresentInfosScrY3 : c.ar_VertexScrPresentInfosScrY0;
                float[] z = t == 1 ? c.ar_VertexScrPresentInfosScrZ1 : t == 2 ? c.ar_VertexScrPresentInfosScrZ2 : t == 3 ? c.ar_VertexScrPresentInfosScrZ3 : c.ar_VertexScrPresentInfosScrZ0;
                for (int i = this.startPosition; i < this.endPosition; i++)
                {
                    Vertex v = (Vertex)this.vertsToSetRenderInt[i];
                    // The buffer slot comes from renderBufferPos, not the loop index; a negative
                    // slot or a hidden vertex is skipped and leaves that slot's earlier contents.
                    int slot = c.ar_VertexRenderingInfos[v.vertexIndexInArray].renderBufferPos;
                    if (slot < 0 || IsVertexHidden(v)) continue;
                    int vi = v.vertexIndexInArray, color = Vertex.GetDrawColor(v);
                    float h = this.vertImageSize;
                    // Square corners at ±vertImageSize around the screen point, in the same order
                    // as RenderVerticesInternal.
                    this.renderVerticesTemp[slot * 4] = new CustomVertex.TransformedColored(new Vector4(x[vi] - h, y[vi] - h, z[vi], 1f), color);
                    this.renderVerticesTemp[slot * 4 + 1] = new CustomVertex.TransformedColored(new Vector4(x[vi] + h, y[vi] - h, z[vi], 1f), color);
                    this.renderVerticesTemp[slot * 4 + 2] = new CustomVertex.TransformedColored(new Vector4(x[vi] + h, y[vi] + h, z[vi], 1f), color);
                    this.renderVerticesTemp[slot * 4 + 3] = new CustomVertex.TransformedColored(new Vector4(x[vi] - h, y[vi] + h, z[vi], 1f), color);
                    // Slot 3 writes corners 12 to 15 and indices 18 to 23 as 12, 13, 14, 12, 14,
                    // 15.
                    this.renderVerticesIndicesTempInt[slot * 6] = slot * 4;
                    this.renderVerticesIndicesTempInt[slot * 6 + 1] = slot * 4 + 1;
                    this.renderVerticesIndicesTempInt[slot * 6 + 2] = slot * 4 + 2;
                    this.renderVerticesIndicesTempInt[slot * 6 + 3] = slot * 4;
                    this.renderVerticesIndicesTempInt[slot * 6 + 4] = slot * 4 + 2;
                    this.renderVerticesIndicesTempInt[slot * 6 + 5] = slot * 4 + 3;
                }
                this.RenderThreadActionDone = true;
            }

            // The setter runs for one component; these read that component's state.
            private bool hideSubDevisionEdge
            {
                // False unless the holder is a CharacterHolder.
                get { return this.component.characterHolder is CharacterHolder && ((CharacterHolder)this.component.characterHolder).hideSubDevisionEdge; }
            }

            private ModelDesigner modelDesigner
            {
                // The setter's designer is its component's designer.
                get { return this.component.modelDesigner; }
            }

            private bool IsVertexHidden(BaseVertex vertex)
            {
                // Hidden state is decided by the component, not the setter.
                return this.component.IsVertexHidden(vertex);
            }

            private bool IsEdgeHidden(BaseEdge edge)
            {
                // Hidden state is decided by the component, not the setter.
                return this.component.IsEdgeHidden(edge);
            }
        }
    }
}
