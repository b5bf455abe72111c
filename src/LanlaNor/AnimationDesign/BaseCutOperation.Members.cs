using System;
using System.Collections;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// State of the cut tool: the start item (initial*), the item under the cursor (underCursor*),
    /// each also for the back surface (*_Back) when cutting through, the drag cut and the slice line.
    /// </summary>
    public partial class BaseCutOperation
    {
        /// <summary>
        /// Which mouse button started the current slice line.
        /// </summary>
        private enum Mode { none, lmb, rmb, mmb }

        private Mode mode = Mode.none;

        // Start of the cut.
        public Component initialComponent;
        public Vertex initialVertex;
        public Edge initialEdge;
        public float initialEdgePos;
        public bool initialEdgeMidPt;
        public Polygon initialPoly;
        public int initialFaceIndex;
        public int initialFaceEdgeIndex;
        public Vector3 initialPolyPt;
        public float initialPolyPtTxU;
        public float initialPolyPtTxV;

        public Vertex initialVertex_Back;
        public Edge initialEdge_Back;
        public float initialEdgePos_Back;
        public bool initialEdgeMidPt_Back;
        public Polygon initialPoly_Back;
        public int initialFaceIndex_Back;
        public int initialFaceEdgeIndex_Back;
        public Vector3 initialPolyPt_Back;
        public float initialPolyPtTxU_Back;
        public float initialPolyPtTxV_Back;

        // Item under the cursor; *Second is the alternative pick kept beside it.
        public Component underCursorComponent;
        public Vertex underCursorVertex;
        public Vertex underCursorVertexSecond;
        public Vertex underCursorVertexPrev;
        public Edge underCursorEdge;
        public Edge underCursorEdgeSecond;
        public float underCursorEdgePos;
        public float underCursorEdgePosSecond;
        public Polygon underCursorPoly;
        public int underCursorFaceIndex;
        public int underCursorFaceEdgeIndex;
        public Vector3 underCursorPolyPt;
        public float underCursorPolyPtTxU;
        public float underCursorPolyPtTxV;

        public Vertex underCursorVertex_Back;
        public Vertex underCursorVertexSecond_Back;
        public Edge underCursorEdge_Back;
        public Edge underCursorEdgeSecond_Back;
        public float underCursorEdgePos_Back;
        public float underCursorEdgePosSecond_Back;
        public Polygon underCursorPoly_Back;
        public int underCursorFaceIndex_Back;
        public int underCursorFaceEdgeIndex_Back;
        public Vector3 underCursorPolyPt_Back;
        public float underCursorPolyPtTxU_Back;
        public float underCursorPolyPtTxV_Back;

        /// <summary>
        /// The points (ModelDesigner.CutPoint) of the current cut route, and those of the back surface.
        /// </summary>
        public ArrayList cutPoints;
        public ArrayList cutPoints_Back;
        /// <summary>The cut point at the start pick (its vertex, edge position or polygon point).</summary>
        public ModelDesigner.CutPoint initialCutPt
        {
            get { return new ModelDesigner.CutPoint { vertex = initialVertex, edge = initialEdge, edgePosition = initialEdgeMidPt ? 0.5f : initialEdgePos, poly = initialPoly, facePoint = initialPolyPt }; }
        }
        public ModelDesigner.CutPoint underCursorCutPt;
        public bool currentCutPointsOrderReversed;
        public bool currentCutPointsOrderReversed_Back;
        public bool isInitialPolyPtAtCutRouteStartPt;
        public bool isInitialPolyPtAtCutRouteStartPt_Back;

        /// <summary>
        /// Vertices made where a cut starts or ends inside a polygon (A/B at one end, C/D at the other).
        /// </summary>
        public Vertex ExtraCutVertexA;
        public Vertex ExtraCutVertexB;
        public Vertex ExtraCutVertexC;
        public Vertex ExtraCutVertexD;
        public Vertex ExtraCutVertexA_Back;
        public Vertex ExtraCutVertexB_Back;
        public Vertex ExtraCutVertexC_Back;
        public Vertex ExtraCutVertexD_Back;

        // Drag cut: a cut dragged from a vertex or edge (dragCutFromItem) or from a polygon.
        public object dragCutFromItem;
        public Polygon dragCutFromPoly;
        public bool dragCutPerformed;
        public BaseCharacterHolder dragCutPerformedCharacter;
        public bool dragAmountBigEnoughForDragCut;
        private Point lmbDownPt;

        // Slice line drawn on screen.
        public bool inSliceCutMode;
        private SlicePoint slicePtA, slicePtB;
        private System.Drawing.Point mousePtSave;

        public ReferenceVector3 snapPt;
        public ReferenceVector3 refSnapPt;
        public bool searchingCuts;

        /// <summary>
        /// Screen points of the cut line preview, filled while drawing and cleared every frame.
        /// </summary>
        public ArrayList renderingPoints = new ArrayList();
        public int vertexColor = Color.Red.ToArgb();

        /// <summary>
        /// Whether the cut also goes through the back surface; off at every Begin.
        /// </summary>
        public bool CutThrough;
        public bool InsertingVertex;
        public bool RemoveSplitedEdges;

        public bool CutThroughUsed
        {
            get { return this.CutThrough; }
        }

        /// <summary>
        /// The subdivision level the cut is made on: the component of the start item, or of the
        /// item under the cursor when nothing is started, if it is a subdivided one; otherwise null.
        /// </summary>
        public Component subdivisionComponent
        {
            get
            {
                BaseComponent c = null;
                if (initialVertex != null) c = initialVertex.component;
                else if (initialEdge != null) c = initialEdge.component;
                else if (initialPoly != null) c = initialPoly.component;
                else if (underCursorVertex != null) c = underCursorVertex.component;
                else if (underCursorEdge != null) c = underCursorEdge.component;
                else if (underCursorPoly != null) c = underCursorPoly.component;
                return c != null && c.Subdivided ? (Component)c : null;
            }
        }

        Line line
        {
            get { return graphicWindow.line_WD1; }
        }

        bool VHConstrained
        {
            get { return modelDesigner.mainForm.Key_Shift_Down; }
        }

        bool StepConstrained
        {
            get { return modelDesigner.mainForm.Key_Ctrl_Down; }
        }

        bool StepConstrained2
        {
            get { return modelDesigner.mainForm.Key_Shift_Down && modelDesigner.mainForm.Key_Ctrl_Down; }
        }

        bool VHConstrained_new
        {
            get { return modelDesigner.mainForm.Key_Shift_Down && !modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Alt_Down; }
        }

        bool StepConstrained_new
        {
            get { return modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Shift_Down && !modelDesigner.mainForm.Key_Alt_Down; }
        }

        bool StepConstrained2_new
        {
            get { return modelDesigner.mainForm.Key_Shift_Down && modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Alt_Down; }
        }

        private void CleartUnderCursorVertexPrev()
        {
            this.underCursorVertexPrev = null;
        }

        /// <summary>
        /// Forgets the start item of the spline cut; the start component is left as it is.
        /// </summary>
        private void ClearInitialSplineCutInfo()
        {
            initialVertex = null;
            initialEdge = null;
            initialEdgePos = 0;
            initialEdgeMidPt = false;
            initialPoly = null;
            initialFaceIndex = 0;
            initialFaceEdgeIndex = 0;
            initialPolyPt = Vector3.Zero;
            initialPolyPtTxU = 0;
            initialPolyPtTxV = 0;
        }

        /// <summary>
        /// Forgets the item under the cursor of the spline cut; the component is left as it is.
        /// </summary>
        private void ClearUnderCursorSplineCutInfo()
        {
            underCursorVertex = null;
            underCursorEdge = null;
            underCursorEdgePos = 0;
            underCursorPoly = null;
            underCursorFaceIndex = 0;
            underCursorFaceEdgeIndex = 0;
            underCursorPolyPt = Vector3.Zero;
            underCursorPolyPtTxU = 0;
            underCursorPolyPtTxV = 0;
        }

        private static bool IsSameCutLocation(ModelDesigner.CutPoint a, ModelDesigner.CutPoint b)
        {
            if (a.vertex != null || b.vertex != null)
                return a.vertex == b.vertex;
            if (a.edge != null || b.edge != null)
                return a.edge == b.edge && Math.Abs(a.edgePosition - b.edgePosition) < 1e-4f;
            return a.poly == b.poly && Vector3.Dot(a.facePoint - b.facePoint, a.facePoint - b.facePoint) < 1e-10f;
        }

        /// <summary>
        /// Adds a vertex or edge cut point of a spline cut to the group, unless it is the previous
        /// point or the group's last point again. Returns whether it was added.
        /// </summary>
        private bool AddSplineCutPoint2(ArrayList group, ModelDesigner.CutPoint cp, ModelDesigner.CutPoint previous)
        {
            if (cp == null || group.Contains(cp))
                return false;
            if (previous != null && IsSameCutLocation(previous, cp))
                return false;
            if (group.Count > 0 && IsSameCutLocation((ModelDesigner.CutPoint)group[group.Count - 1], cp))
                return false;
            group.Add(cp);
            return true;
        }

        /// <summary>
        /// The cut point in the list lying on the given vertex, on the edge nearest to edgePos, or
        /// inside the polygon nearest to polyPt; null when none does.
        /// </summary>
        private static ModelDesigner.CutPoint FindCutPointAt(ArrayList cutPts, Vertex vertex, Edge edge, float edgePos, Polygon poly, Vector3 polyPt)
        {
            if (cutPts == null)
                return null;
            ModelDesigner.CutPoint best = null;
            float bestDist = float.MaxValue;
            foreach (ModelDesigner.CutPoint cp in cutPts)
            {
                float dist;
                if (vertex != null)
                {
                    if (cp.vertex == vertex)
                        return cp;
                    continue;
                }
                else if (edge != null)
                {
                    if (cp.edge != edge)
                        continue;
                    dist = Math.Abs(cp.edgePosition - edgePos);
                    if (dist > 1e-3f)
                        continue;
                }
                else if (poly != null)
                {
                    if (cp.poly != poly || cp.vertex != null || cp.edge != null)
                        continue;
                    dist = Vector3.Dot(cp.facePoint - polyPt, cp.facePoint - polyPt);
                }
                else
                {
                    return null;
                }
                if (dist < bestDist)
                {
                    bestDist = dist;
                    best = cp;
                }
            }
            return best;
        }

        private ModelDesigner.CutPoint FindInitialCutPoint(ArrayList cutPts)
        {
            return FindCutPointAt(cutPts, initialVertex, initialEdge, initialEdgeMidPt ? 0.5f : initialEdgePos, initialPoly, initialPolyPt);
        }

        private ModelDesigner.CutPoint FindUnderCursorCutPoint(ArrayList cutPts)
        {
            return FindCutPointAt(cutPts, underCursorVertex, underCursorEdge, underCursorEdgePos, underCursorPoly, underCursorPolyPt);
        }

        /// <summary>
        /// Whether the polygon cut starts the route at the start item: it lies on the picked
        /// polygon, or holds the cut point at the picked vertex or edge position.
        /// </summary>
        private bool IsStartPolyCut_Initial(ModelDesigner.PolygonCut cut)
        {
            if (cut == null)
                return false;
            if (initialVertex == null && initialEdge == null && initialPoly != null)
                return cut.poly == initialPoly;
            return FindInitialCutPoint(cut.cutPoints) != null;
        }

        /// <summary>
        /// Like IsStartPolyCut_Initial, for the item under the cursor.
        /// </summary>
        private bool IsStartPolyCut_UnderCursor(ModelDesigner.PolygonCut cut)
        {
            if (cut == null)
                return false;
            if (underCursorVertex == null && underCursorEdge == null && underCursorPoly != null)
                return cut.poly == underCursorPoly;
            return FindUnderCursorCutPoint(cut.cutPoints) != null;
        }

        /// <summary>
        /// For a route end inside a polygon (polyCutPt) reached from neighbourCutPt: the polygon
        /// vertices the end is joined to, the one best continuing the cut direction first and the
        /// next best second. Vertices the neighbour lies on are skipped. Both are null when the end
        /// is not inside a polygon.
        /// </summary>
        private void SetPolygonCutPtExtraCutVertices(ModelDesigner.CutPoint polyCutPt, ModelDesigner.CutPoint neighbourCutPt, out Vertex vertexA, out Vertex vertexB)
        {
            vertexA = null;
            vertexB = null;
            if (polyCutPt == null || polyCutPt.poly == null || polyCutPt.vertex != null || polyCutPt.edge != null)
                return;
            Vector3 pt = polyCutPt.facePoint;
            Vector3 dir = neighbourCutPt != null ? pt - ModelDesigner.CutPoint.GetPosition(neighbourCutPt) : Vector3.Zero;
            if (dir.Length() > 0)
                dir.Normalize();
            float bestA = float.MinValue, bestB = float.MinValue;
            foreach (BaseVertex bv in BasePolygon.GetVertexArray(polyCutPt.poly))
            {
                Vertex v = (Vertex)bv;
                if (neighbourCutPt != null && (v == neighbourCutPt.vertex ||
                    (neighbourCutPt.edge != null && (bv == BaseEdge.GetVertA(neighbourCutPt.edge) || bv == BaseEdge.GetVertB(neighbourCutPt.edge)))))
                    continue;
                Vector3 toV = BaseVertex.GetVertexPosition_General(v) - pt;
                float len = toV.Length();
                float score = len > 0 ? Vector3.Dot(toV, dir) / len : 1;
                if (score > bestA)
                {
                    bestB = bestA;
                    vertexB = vertexA;
                    bestA = score;
                    vertexA = v;
                }
                else if (score > bestB)
                {
                    bestB = score;
                    vertexB = v;
                }
            }
        }

        /// <summary>
        /// How visible a cut route is: total is the share of its points visible in the current
        /// view (0 to 1), far and minDist the largest and smallest distance of its points from the eye.
        /// </summary>
        private void GetCutRouteVisibleRate(ModelDesigner.CutRoute cutRoute, out float total, out float far, out float minDist)
        {
            total = 0;
            far = 0;
            minDist = float.MaxValue;
            if (cutRoute == null || cutRoute.cutPoints.Count == 0)
            {
                minDist = 0;
                return;
            }
            Vector3 eye = graphicWindow.vEyePt;
            int visible = 0;
            foreach (ModelDesigner.CutPoint cp in cutRoute.cutPoints)
            {
                if (IsCutPointVisible(cp))
                    visible++;
                float d = (ModelDesigner.CutPoint.GetWorldPosition(cp) - eye).Length();
                far = Math.Max(far, d);
                minDist = Math.Min(minDist, d);
            }
            total = (float)visible / cutRoute.cutPoints.Count;
        }

        private static bool IsWorldPointInView(AnimationDesignGraphicWindow window, Vector3 worldPos)
        {
            Vector3 scr = window.selectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(worldPos);
            return scr.Z > 0 && scr.Z < 1 && scr.X >= 0 && scr.Y >= 0 &&
                scr.X < window.selectedPresentTarget.renderTarget.Width && scr.Y < window.selectedPresentTarget.renderTarget.Height;
        }

        /// <summary>
        /// Whether any vertex of the component shows inside the selected view.
        /// </summary>
        private bool IsComponentInView(AnimationDesignGraphicWindow window, Component component)
        {
            for (int i = 0; i < component.totalNumVertexs; i++)
            {
                if (IsWorldPointInView(window, BaseVertex.ComputeWorldPosition(component.ar_Vertexs[i])))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Whether the spline has no break points and shows in the selected view: with
        /// allPointsInView every point must show, otherwise one is enough.
        /// </summary>
        private bool IsCurveInViewAndNotHasBreakPoints(AnimationDesignGraphicWindow window, CharacterHolder holder, bool allPointsInView)
        {
            CurveCharacter chc = holder.character as CurveCharacter;
            if (chc == null || chc.HasCurveBreakPoints || chc.curves.Count == 0)
                return false;
            LanlaNor.Curve curve = (LanlaNor.Curve)chc.curves[0];
            Matrix toWorld = chc.GetCurveHoldingMatrix();
            bool anyIn = false;
            foreach (CubicPoint p in curve.points)
            {
                bool inView = IsWorldPointInView(window, Vector3.TransformCoordinate(p.vPos, toWorld));
                if (inView)
                    anyIn = true;
                else if (allPointsInView)
                    return false;
            }
            return anyIn;
        }

        /// <summary>
        /// Picks the top-most vertex, edge or polygon at screen point (x, y) and fills the given
        /// pick fields: the edge position from vertex A, or for a polygon the point in component
        /// space, the fan triangle (face) holding it and its texture coordinates. Fields not
        /// concerned are cleared; component is null when nothing is under the point.
        /// </summary>
        private void FindDetectedItem(float x, float y, ref Component component, ref Vertex vertex, ref Edge edge, ref float edgePos,
            ref Polygon poly, ref int faceIndex, ref int faceEdgeIndex, ref Vector3 polyPt, ref float polyPtTxU, ref float polyPtTxV)
        {
            component = null;
            vertex = null;
            edge = null;
            edgePos = 0;
            poly = null;
            faceIndex = 0;
            faceEdgeIndex = -1;
            polyPt = Vector3.Zero;
            polyPtTxU = 0;
            polyPtTxV = 0;

            object item;
            Vector3 pt;
            modelDesigner.streamLineEngine.DetectItem(false, true, null, x, y, -1, out item, out pt);
            if (item is Vertex)
            {
                vertex = (Vertex)item;
                component = (Component)vertex.component;
            }
            else if (item is Edge)
            {
                edge = (Edge)item;
                component = (Component)edge.component;
                Vector3 a = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertA(edge));
                Vector3 b = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertB(edge));
                float len2 = Vector3.Dot(b - a, b - a);
                edgePos = len2 > 0 ? Math.Max(0, Math.Min(1, Vector3.Dot(pt - a, b - a) / len2)) : 0;
            }
            else if (item is Polygon)
            {
                poly = (Polygon)item;
                component = (Component)poly.component;
                polyPt = component.frame != null ? Vector3.TransformCoordinate(pt, Matrix.Invert(component.frame.CombinedTransformationMatrix)) : pt;
                GetPolygonPointFaceInfo(component, poly, polyPt, out faceIndex, out polyPtTxU, out polyPtTxV);
            }
        }

        /// <summary>
        /// The fan triangle (vertex 0, i + 1, i + 2) of the polygon nearest to holding the point,
        /// and the texture coordinates interpolated there.
        /// </summary>
        private static void GetPolygonPointFaceInfo(Component c, Polygon p, Vector3 pt, out int faceIndex, out float u, out float v)
        {
            faceIndex = 0;
            u = 0;
            v = 0;
            BaseVertex[] vs = BasePolygon.GetVertexArray(p);
            if (vs == null || vs.Length < 3)
                return;
            float bestOut = float.MaxValue;
            float w0 = 1, w1 = 0, w2 = 0;
            for (int i = 0; i < vs.Length - 2; i++)
            {
                Vector3 a = BaseVertex.GetVertexPosition_General(vs[0]);
                Vector3 e1 = BaseVertex.GetVertexPosition_General(vs[i + 1]) - a;
                Vector3 e2 = BaseVertex.GetVertexPosition_General(vs[i + 2]) - a;
                Vector3 d = pt - a;
                float d11 = Vector3.Dot(e1, e1), d12 = Vector3.Dot(e1, e2), d22 = Vector3.Dot(e2, e2);
                float denom = d11 * d22 - d12 * d12;
                if (Math.Abs(denom) < 1e-12f)
                    continue;
                float s = (d22 * Vector3.Dot(d, e1) - d12 * Vector3.Dot(d, e2)) / denom;
                float t = (d11 * Vector3.Dot(d, e2) - d12 * Vector3.Dot(d, e1)) / denom;
                // How far the point lies outside this triangle; 0 when inside.
                float outside = Math.Max(0, -s) + Math.Max(0, -t) + Math.Max(0, s + t - 1);
                if (outside < bestOut)
                {
                    bestOut = outside;
                    faceIndex = i;
                    w0 = 1 - s - t;
                    w1 = s;
                    w2 = t;
                }
            }
            float u0, v0, u1, v1, u2, v2;
            GetPolygonVertexUV(c, p, vs[0], out u0, out v0);
            GetPolygonVertexUV(c, p, vs[faceIndex + 1], out u1, out v1);
            GetPolygonVertexUV(c, p, vs[faceIndex + 2], out u2, out v2);
            u = w0 * u0 + w1 * u1 + w2 * u2;
            v = w0 * v0 + w1 * v1 + w2 * v2;
        }

        /// <summary>
        /// Texture coordinates of a vertex as used by the polygon (its attaching group for it).
        /// </summary>
        private static void GetPolygonVertexUV(Component c, Polygon p, BaseVertex vertex, out float u, out float v)
        {
            u = 0;
            v = 0;
            ArrayList groups = VertexAttachingGroupInfo.GetAttachingGroups(ref c.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);
            for (int i = 0; i < groups.Count; i++)
            {
                VertexAttachingGroup group = (VertexAttachingGroup)groups[i];
                ArrayList polyList = VertexAttachingGroup.GetPolyList(c, ref c.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref group);
                if (polyList.Contains(p))
                {
                    u = group.u;
                    v = group.v;
                    return;
                }
            }
        }

        /// <summary>
        /// Cut route search with the plane from the view (or the geometry normals), no excluded
        /// vertices or polygons, allowing the shortcut between touching picks.
        /// </summary>
        void FindCutsSameComponent(float x, float y, bool useGeoNormal)
        {
            FindCutsSameComponent(x, y, useGeoNormal, null, null, null, true, 0);
        }

        /// <summary>
        /// Picks the item at (screenX, screenY), the constrained point when a constraint is held,
        /// into the under-cursor fields (an edge pick sits at the edge middle when snapping to it),
        /// and, when a cut is started on the same component, works out the preview route into
        /// cutPoints; otherwise cutPoints is null.
        /// </summary>
        private void FindUnderCursorItem(ReferenceVector2 initialCutPointCurTargetScrPos, float screenX, float screenY)
        {
            Component comp = null;
            FindDetectedItem(screenX, screenY, ref comp, ref underCursorVertex, ref underCursorEdge, ref underCursorEdgePos,
                ref underCursorPoly, ref underCursorFaceIndex, ref underCursorFaceEdgeIndex, ref underCursorPolyPt,
                ref underCursorPolyPtTxU, ref underCursorPolyPtTxV);
            underCursorComponent = comp;
            underCursorVertexSecond = null;
            underCursorEdgeSecond = null;
            underCursorEdgePosSecond = 0;
            if (underCursorEdge != null && SnapToEdgeMidPoint && !underCursorEdge.component.Subdivided)
            {
                underCursorEdgePos = 0.5f;
            }

            cutPoints = null;
            cutPoints_Back = null;
            BaseComponent initialComp = null;
            if (initialVertex != null)
                initialComp = initialVertex.component;
            else if (initialEdge != null)
                initialComp = initialEdge.component;
            else if (initialPoly != null)
                initialComp = initialPoly.component;
            if (initialComp != null && initialComp == underCursorComponent && subdivisionComponent == null)
            {
                FindCutsSameComponent(screenX, screenY, false);
            }
        }

        /// <summary>
        /// Projects the point (component space) along dir, both ways, onto the component's
        /// surface and returns the nearest hit as a polygon cut location. Polygons using an
        /// excluded vertex (excludedVertFlags by vertex index, else the excludeVerts list) are
        /// skipped. Without a hit the returned info refers to nothing. Only reads the mesh, so it
        /// may run on several threads at once.
        /// </summary>
        public CutPointInfo CreateCutPointInfo(Component component, Vector3 pos, Vector3 dir, ArrayList excludeVerts, bool[] excludedVertFlags)
        {
            CutPointInfo info = new CutPointInfo();
            float bestT = float.MaxValue;
            for (int i = 0; i < component.totalNumPolys; i++)
            {
                Polygon p = component.ar_Polys[i] as Polygon;
                if (p == null || p.hidden)
                    continue;
                BaseVertex[] vs = BasePolygon.GetVertexArray(p);
                if (vs == null || vs.Length < 3)
                    continue;
                bool excluded = false;
                foreach (BaseVertex v in vs)
                {
                    if (excludedVertFlags != null ? (v.vertexIndexInArray < excludedVertFlags.Length && excludedVertFlags[v.vertexIndexInArray])
                        : (excludeVerts != null && excludeVerts.Contains(v)))
                    {
                        excluded = true;
                        break;
                    }
                }
                if (excluded)
                    continue;
                Vector3 a = BaseVertex.GetVertexPosition_General(vs[0]);
                for (int f = 0; f < vs.Length - 2; f++)
                {
                    Vector3 e1 = BaseVertex.GetVertexPosition_General(vs[f + 1]) - a;
                    Vector3 e2 = BaseVertex.GetVertexPosition_General(vs[f + 2]) - a;
                    Vector3 h = Vector3.Cross(dir, e2);
                    float det = Vector3.Dot(e1, h);
                    if (Math.Abs(det) < 1e-12f)
                        continue;
                    Vector3 s = pos - a;
                    float u = Vector3.Dot(s, h) / det;
                    if (u < 0 || u > 1)
                        continue;
                    Vector3 q = Vector3.Cross(s, e1);
                    float w = Vector3.Dot(dir, q) / det;
                    if (w < 0 || u + w > 1)
                        continue;
                    float t = Vector3.Dot(e2, q) / det;
                    if (Math.Abs(t) < Math.Abs(bestT))
                    {
                        bestT = t;
                        info.poly = p;
                        info.polyPt = pos + t * dir;
                    }
                }
            }
            if (info.poly != null)
            {
                info.faceEdgeIndex = -1;
                GetPolygonPointFaceInfo(component, info.poly, info.polyPt, out info.faceIndex, out info.polyPtTxU, out info.polyPtTxV);
            }
            return info;
        }

        /// <summary>
        /// The cut tool of the edge panel or the surface cut tool of the polygon panel, each with
        /// its toggle and option control; the snap-to-edge-middle box of either control keeps
        /// both in step.
        /// </summary>
        public BaseCutOperation(ModelDesigner modelDesigner, System.Windows.Forms.CheckBox cbxControl, System.Windows.Forms.Control opControl)
            : base(modelDesigner, cbxControl, opControl)
        {
            if (opControl is CutOperationCtrl)
            {
                gbxSettings = ((CutOperationCtrl)opControl).gbxMain;
                ((CutOperationCtrl)opControl).cbxSnapToEdgeMidPoint.CheckedChanged += new EventHandler(cbxSnapToEdgeMidPoint_CheckedChanged);
            }
            else if (opControl is SurfaceCutOperationCtrl)
            {
                gbxSettings = ((SurfaceCutOperationCtrl)opControl).gbxMain;
                ((SurfaceCutOperationCtrl)opControl).cbxSnapToEdgeMidPoint.CheckedChanged += new EventHandler(cbxSnapToEdgeMidPoint_CheckedChanged);
            }
        }
    }
}
