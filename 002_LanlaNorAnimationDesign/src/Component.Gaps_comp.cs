using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Component
    {
        #region typed subdivision links
        // The designer's subdivision levels are all Components; these give the base links that type.
        public new Component baseMeshComponent
        {
            get { return (Component)base.baseMeshComponent; }
        }

        public new Component mostSubDivisionMeshComponent
        {
            get { return (Component)base.mostSubDivisionMeshComponent; }
        }

        public new Component subdivisionParentComponent
        {
            get { return (Component)base.subdivisionParentComponent; }
            set { base.subdivisionParentComponent = value; }
        }

        public new Component subdivisionComponent
        {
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
            for (int i = 0; i < component.ar_PolygonModelingAidInfos.Length; i++)
            {
                component.ar_PolygonModelingAidInfos[i].cut = false;
                component.ar_PolygonModelingAidInfos[i].cuts = null;
            }
            for (int i = 0; i < component.ar_EdgeModelingAidInfos.Length; i++)
            {
                component.ar_EdgeModelingAidInfos[i].cutRoute = null;
            }
        }

        public static void OptimizePolygons(Component component)
        {
            OptimizePolygons(component, true);
        }

        /// <summary>
        /// Splits every polygon of the component whose faces need it (after the triangle-face pass
        /// when optimizeTriangleFaceFirst is set) and compacts the arrays; true when anything changed.
        /// </summary>
        public static bool OptimizePolygons(Component component, bool optimizeTriangleFaceFirst)
        {
            ArrayList polys = new ArrayList();
            foreach (BasePolygon p in component.ar_Polys)
            {
                if (p != null) polys.Add(p);
            }
            bool hasChanges;
            if (optimizeTriangleFaceFirst)
                Util.OptimizePolygonsWithOptimizeTriangleFaceFirst(component, polys, out hasChanges);
            else
                Util.OptimizePolygons(component, polys, out hasChanges);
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
                if (e != null) Edge.SetupOldNewFlag((Edge)e);
            }
        }

        #endregion

        #region shells

        public Vertex[][] BuildShellVertices_Static(ArrayList startVerts)
        {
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
            ArrayList shells = new ArrayList();
            Hashtable visited = new Hashtable();
            foreach (Vertex start in startVerts)
            {
                if (start == null || visited.ContainsKey(start)) continue;
                ArrayList shell = new ArrayList();
                Stack stack = new Stack();
                stack.Push(start);
                visited[start] = true;
                while (stack.Count > 0)
                {
                    Vertex v = (Vertex)stack.Pop();
                    shell.Add(v);
                    foreach (BaseEdge e in BaseVertex.GetEdgeArray(v))
                    {
                        BaseVertex other = BaseEdge.GetVertA(e) == v ? BaseEdge.GetVertB(e) : BaseEdge.GetVertA(e);
                        if (other is Vertex && !visited.ContainsKey(other))
                        {
                            visited[other] = true;
                            stack.Push(other);
                        }
                    }
                }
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
            foreach (Vertex[] shell in shells)
            {
                ArrayList verts = new ArrayList(shell);
                ArrayList edges = new ArrayList();
                ArrayList polys = new ArrayList();
                Hashtable seen = new Hashtable();
                foreach (Vertex v in shell)
                {
                    foreach (BaseEdge e in BaseVertex.GetEdgeArray(v))
                    {
                        if (!seen.ContainsKey(e)) { seen[e] = true; edges.Add(e); }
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
            int frameIndex = -1;
            if (this.characterHolder != null && this.characterHolder.CharacterObject != null)
                frameIndex = this.characterHolder.CharacterObject.GetFrameIndex(frame);
            if (this.ar_VertexRenderingInfos.Length < this.ar_Vertexs.Length)
                Array.Resize(ref this.ar_VertexRenderingInfos, this.ar_Vertexs.Length);
            for (int i = 0; i < this.ar_Vertexs.Length; i++)
            {
                if (this.ar_Vertexs[i] == null) continue;
                float weight = 0f;
                if (this.ar_VertexSkinInfos != null && i < this.ar_VertexSkinInfos.Length && this.ar_VertexSkinInfos[i].blendingFrameIndices != null)
                {
                    int k = Array.IndexOf(this.ar_VertexSkinInfos[i].blendingFrameIndices, frameIndex);
                    if (k > -1) weight = this.ar_VertexSkinInfos[i].blendingWeights[k];
                }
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
            if (AnimationDesignGraphicWindow.edgeWidthOneMinEdgeNumber > 0 && this.totalNumEdges >= AnimationDesignGraphicWindow.edgeWidthOneMinEdgeNumber)
                width = 1;
            return Math.Max(1, width);
        }

        private void DrawEdges(SlimDX.Direct3D9.Device deviceIn, SlimDX.Direct3D9.PrimitiveType primitiveType, float zOffsetScaler, System.Drawing.Color color, bool usingVertexColor, int numVertexIndices, int primitiveCount, object indexData, bool sixteenBitIndices, LanlaNor.CustomVertex.PositionColored[] vertexStreamZeroData, bool isObjectSelected)
        {
            DrawEdges(deviceIn, primitiveType, zOffsetScaler, color, usingVertexColor, numVertexIndices, primitiveCount, indexData, sixteenBitIndices, vertexStreamZeroData, isObjectSelected, EdgeWidth(isObjectSelected), null, null, false, false);
        }

        private void DrawEdges(SlimDX.Direct3D9.Device deviceIn, SlimDX.Direct3D9.PrimitiveType primitiveType, float zOffsetScaler, System.Drawing.Color color, bool usingVertexColor, int numVertexIndices, int primitiveCount, object indexData, bool sixteenBitIndices, LanlaNor.CustomVertex.PositionColored[] vertexStreamZeroData, bool isObjectSelected, int edgeWidth)
        {
            DrawEdges(deviceIn, primitiveType, zOffsetScaler, color, usingVertexColor, numVertexIndices, primitiveCount, indexData, sixteenBitIndices, vertexStreamZeroData, isObjectSelected, edgeWidth, null, null, false, false);
        }

        private void DrawEdges(SlimDX.Direct3D9.Device deviceIn, SlimDX.Direct3D9.PrimitiveType primitiveType, float zOffsetScaler, System.Drawing.Color color, bool usingVertexColor, int numVertexIndices, int primitiveCount, object indexData, bool sixteenBitIndices, LanlaNor.CustomVertex.PositionColored[] vertexStreamZeroData, bool isObjectSelected, int edgeWidth, SlimDX.Direct3D9.VertexBuffer vb, SlimDX.Direct3D9.IndexBuffer ib)
        {
            DrawEdges(deviceIn, primitiveType, zOffsetScaler, color, usingVertexColor, numVertexIndices, primitiveCount, indexData, sixteenBitIndices, vertexStreamZeroData, isObjectSelected, edgeWidth, vb, ib, false, false);
        }

        #endregion

        #region vector helpers and tables

        private static float DotVector3(Vector3 vL, Vector3 vR)
        {
            return vL.X * vR.X + vL.Y * vR.Y + vL.Z * vR.Z;
        }

        private static void CrossVector3(Vector3 vL, Vector3 vR, ref Vector3 vr)
        {
            vr.X = vL.Y * vR.Z - vR.Y * vL.Z;
            vr.Y = vL.Z * vR.X - vR.Z * vL.X;
            vr.Z = vL.X * vR.Y - vR.X * vL.Y;
        }

        private static Vector3 GetWorldPosition(Component component, int vertexIndex)
        {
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


        #region selection rectangles

        /// <summary>The selection rectangles that have an area; empty ones are dropped.</summary>
        private System.Drawing.RectangleF[] GetValidScrRectangles(System.Drawing.RectangleF[] rects)
        {
            ArrayList valid = new ArrayList();
            if (rects != null)
            {
                foreach (System.Drawing.RectangleF r in rects)
                {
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
            GetSelectedVertexScrArrays(out scrX, out scrY);
            int a = BaseEdge.GetVertA(edge).vertexIndexInArray, b = BaseEdge.GetVertB(edge).vertexIndexInArray;
            if (orIntersects)
            {
                return My3DUtil.RectsContainsOrIntersectsWithLine((int)scrX[a], (int)scrY[a], (int)scrX[b], (int)scrY[b], boundingRect, rects);
            }
            System.Drawing.PointF[] pts = { new System.Drawing.PointF(scrX[a], scrY[a]), new System.Drawing.PointF(scrX[b], scrY[b]) };
            return My3DUtil.RectsContainsAllPoints(pts, Math.Min(pts[0].X, pts[1].X), Math.Max(pts[0].X, pts[1].X), Math.Min(pts[0].Y, pts[1].Y), Math.Max(pts[0].Y, pts[1].Y), boundingRect, rects);
        }

        /// <summary>
        /// True when the polygon's screen outline (of iPoly for an instance) touches a rectangle:
        /// a corner inside, an outline side crossing, or a rectangle lying inside the outline. With
        /// orIntersects false every corner must lie inside.
        /// </summary>
        private bool RectsContainsOrIntersectsWithPoly(Polygon poly, InstancePolygon iPoly, System.Drawing.Region regionScr, System.Drawing.RectangleF boundingRect, System.Drawing.RectangleF[] rects, bool orIntersects)
        {
            int index = iPoly != null ? iPoly.polyIndexInArray : poly.polyIndexInArray;
            ComputePolygonScrPoints(index);
            PolygonScrPresentInfo info = this.ar_PolygonScrPresentInfos[index];
            if (info.numScrPts == 0) return false;
            System.Drawing.PointF[] pts = new System.Drawing.PointF[info.numScrPts];
            for (int i = 0; i < pts.Length; i++)
            {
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
            if (!boundingRect.IntersectsWith(System.Drawing.RectangleF.FromLTRB(minX, minY, maxX, maxY)))
            {
                return false;
            }
            for (int i = 0; i < pts.Length; i++)
            {
                System.Drawing.PointF p0 = pts[i], p1 = pts[(i + 1) % pts.Length];
                if (My3DUtil.RectsContainsOrIntersectsWithLine((int)p0.X, (int)p0.Y, (int)p1.X, (int)p1.Y, boundingRect, rects))
                {
                    return true;
                }
            }
            foreach (System.Drawing.RectangleF r in rects)
            {
                if (PointInOutline(pts, r.Left, r.Top)) return true;
            }
            return false;
        }

        private static bool PointInOutline(System.Drawing.PointF[] pts, float x, float y)
        {
            bool inside = false;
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
            int target = this.modelDesigner.graphicWindow.SelectedPresentTargetIndex;
            scrX = target == 1 ? ar_VertexScrPresentInfosScrX1 : target == 2 ? ar_VertexScrPresentInfosScrX2 : target == 3 ? ar_VertexScrPresentInfosScrX3 : ar_VertexScrPresentInfosScrX0;
            scrY = target == 1 ? ar_VertexScrPresentInfosScrY1 : target == 2 ? ar_VertexScrPresentInfosScrY2 : target == 3 ? ar_VertexScrPresentInfosScrY3 : ar_VertexScrPresentInfosScrY0;
        }

        #endregion

        private partial class ElementCullSetter
        {
            // The setter runs for one component; these read that component's state.
            private bool hideSubDevisionEdge
            {
                get { return this.component.characterHolder is CharacterHolder && ((CharacterHolder)this.component.characterHolder).hideSubDevisionEdge; }
            }

            private ModelDesigner modelDesigner
            {
                get { return this.component.modelDesigner; }
            }

            private bool IsVertexHidden(BaseVertex vertex)
            {
                return this.component.IsVertexHidden(vertex);
            }

            private bool IsEdgeHidden(BaseEdge edge)
            {
                return this.component.IsEdgeHidden(edge);
            }
        }
    }
}
