using System;
using System.Drawing;
using System.Collections;
using SlimDX;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace LanlaNor.AnimationDesign
{
    #region Base class for single operation of cut - extends BaseModelingOperation

    public partial class BaseCutOperation : BaseModelingOperation
    {
        /// <param name="refDir">由直线反射投影剪切的参考投影方向</param>
        public ArrayList CutBySplineCameraDirection(bool isFromDrawMeshTool, bool isSurfaceCut, CharacterHolder chCurve, Component initialComponentIn,
            float splineCutResolution, bool canClearSelection, ReferenceVector3 refDir, Vector3[] projDirs, ArrayList cutPointInfosIn, bool isCloseLoop, bool canSplit,
            out ArrayList resultVerts0, out ArrayList arResultVerts0, out ArrayList resultVerts1, out ArrayList arResultVerts1,
            bool[] excludedVertFlags, ArrayList excludePolys, ArrayList excludeEdges)
        {
            CleartUnderCursorVertexPrev();
            // The four out lists are created before any other work, so every early return leaves
            // the caller with empty lists rather than unassigned ones. They are filled only at the
            // very end, when a split surface cut lines up with the route.
            resultVerts0 = new ArrayList();
            arResultVerts0 = new ArrayList();
            resultVerts1 = new ArrayList();
            arResultVerts1 = new ArrayList();
            // initialDrawMesh is set here and never reassigned in this method, so the later
            // conditions that test it depend only on their other terms.
            bool initialDrawMesh = true;
            bool hasReference = false;
            // refDir为null时正常，但projDirs非null时，可以使用projDirLocal计算出refDir,而不需要额外传入
            Vector3 projDirCommon = Vector3.Zero;
            if (refDir != null)
            {
                projDirCommon = refDir.v;
            }
            // hasReference picks the whole strategy. When it is true, cut points come from
            // projecting along a direction (CreateCutPointInfo and FindCutsSameComponent with a
            // reference). When it is false, they come from screen-space picking of the projected
            // spline, with the repeated polygon-optimising loop.
            hasReference = refDir != null || projDirs != null;

            // The form's cursor is saved so the finally block can restore it after the wait
            // cursor, whether the method returns normally, returns early or throws.
            Cursor initialCursor = ((Control)modelDesigner.mainForm).Cursor;
            ((Control)modelDesigner.mainForm).Cursor = Cursors.WaitCursor;

            ArrayList newAddedQuadEdges2 = new ArrayList();

            // The safe region is the render target inset by one pixel on each side. For an 800x600
            // target it is (1,1) to (799,599), width 798 and height 598. Picks outside it are
            // treated as misses below.
            RectangleF safeRegion = new RectangleF(1, 1,
                ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.renderTarget.Width - 2, ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.renderTarget.Height - 2);

            // initialComponent is a shared field that FindDetectedItem fills by ref. It is cleared
            // first so a value left from an earlier operation cannot pass the component-equality
            // tests below.
            initialComponent = null;
            if (initialComponentIn != null)
            {
                // Screen positions, polygon screen rectangles and visibility of the target
                // component are refreshed before any picking, because FindDetectedItem and the
                // screen-space tests below work from these cached values.
                initialComponentIn.UpdateVertexScreenPositionInfo();
                initialComponentIn.UpdatePolygonScrRect();
                initialComponentIn.UpdateElementVisible();
                initialComponentIn.characterHolder.ComputeProfileData();
                initialComponentIn.characterHolder.RenderBoundingBox(true);
            }

            // The selection allowance is raised to twice the spline resolution for hit tests
            // during the cut and is restored in the finally block.
            float savedMouseSelectionAllowanceSetValue = My3DUtil.mouseSelectionAllowanceSet;
            // Example: a splineCutResolution of 3 makes the selection allowance 6 for the whole
            // cut. Hit tests during the cut then accept items up to that distance from the
            // projected point.
            My3DUtil.mouseSelectionAllowanceSet = 2 * splineCutResolution;
            try
            {
                //initialize check spec for end point if tracing is on a closed loop
                CurveCharacter curveCharFromTraceTool = null;
                Curve curveFromTraceTool = null;
                SlimDX.Matrix mat = SlimDX.Matrix.Identity;
                // When a trace curve is given, its first curve supplies the points, and its
                // enclosed flag replaces the isCloseLoop argument. The holding matrix takes the
                // curve's points into world space.
                if (chCurve != null)
                {
                    curveCharFromTraceTool = (CurveCharacter)chCurve.character;
                    curveFromTraceTool = (Curve)curveCharFromTraceTool.curves[0];
                    isCloseLoop = curveFromTraceTool.isEnclosed;
                    mat = curveCharFromTraceTool.GetCurveHoldingMatrix();
                    // A curve with fewer than two points cannot form a segment, so the empty edge
                    // list is returned. The finally block still restores the cursor and allowance.
                    if (curveFromTraceTool.points.Count < 2)
                        return newAddedQuadEdges2;
                }
                //保存传过来的反射参考VectorArrow方向，此反射方向是世界坐标中的方向
                Vector3 projDirLocal = My3DUtil.NormalizeVector3(Vector3.TransformNormal(projDirCommon,
                    Matrix.Invert(initialComponentIn.frame.CombinedTransformationMatrix)));

                // These two lists stay index-aligned: entry k of each describes the same kept
                // spline point, once in screen space with depth and once in world space. They are
                // filled only in the screen-picking path.
                ArrayList vScrPosRecord = new ArrayList();
                ArrayList vWorldPosRecord = new ArrayList();
                //first,  分析要切开的嵌套循环中各点的数据和基本顺序
                ArrayList cutPointInfos = new ArrayList();
                // dist2 is the screen-space thinning step. A new point is kept only when it moves
                // more than this many units in X or Y from the last kept point.
                float dist2 = splineCutResolution;
                // Caller-supplied cut infos skip all sampling, and the screen records stay empty.
                // Without a reference direction this leads to the early return below, because
                // fewer than two screen points were recorded.
                if (cutPointInfosIn != null)
                {
                    cutPointInfos = cutPointInfosIn;
                }
                else
                {                   
                    int i0 = curveFromTraceTool.points.Count;
                    int i1;
                    if (isCloseLoop && !isSurfaceCut)//若闭合且非面切，则为增加1
                        i1 = 1;
                    else
                        i1 = 0;
                    // For a closed, non-surface cut one extra sample is taken. Index i0 wraps
                    // through the modulo to point 0, so the first point is repeated at the end.
                    // Example: 10 curve points give totalCount 11, with sample 10 equal to point
                    // 0.
                    int totalCount = i0 + i1;

                    CutPointInfo[] ar_cutPtInfo = null;
                    //Tasks create
                    if (hasReference)
                    {
                        // One slot per sample lets each worker write only its own index, so the
                        // parallel loop needs no locking and the order of the samples is kept.
                        ar_cutPtInfo = new CutPointInfo[totalCount];
                        // Partitioner.Create needs a non-empty range, so an empty sample count
                        // also takes the single-threaded path. A global switch can force the same
                        // path.
                        bool bDoSingle = AbstractGraphicWindow.MultiThreadingDisabled || totalCount<1;
                        if (bDoSingle)
                        {
                            for (int i = 0; i < totalCount; i++)
                            {
                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                    break;
                                CubicPoint cp =
                                    (CubicPoint)curveFromTraceTool.points[(i) % curveFromTraceTool.points.Count];
                                Vector3 vWorldPos = Vector3.TransformCoordinate(cp.vPos, mat);
                                Vector3 vLocalPos = Vector3.TransformCoordinate(vWorldPos, Matrix.Invert(initialComponentIn.frame.CombinedTransformationMatrix));                           

                                CutPointInfo cpInfoIndex = CreateCutPointInfo(initialComponentIn, vLocalPos, projDirLocal, null, null);
                                ar_cutPtInfo[i] = cpInfoIndex;

                            }
                        }
                        else
                        {
                            // Partitioner.Create(0, totalCount) splits the index range into
                            // chunks, and each task walks its chunk. Each sample goes from curve
                            // space to world space by mat, then into component local space, and is
                            // projected along projDirLocal.
                            Parallel.ForEach(Partitioner.Create(0, totalCount), (range, loopState) =>
                            {
                                for (int i = range.Item1; i < range.Item2; i++)
                                {
                                    // A cancelled side process stops filling. Slots not yet
                                    // written stay null and are skipped by the collecting loop
                                    // below.
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                        break;
                                    CubicPoint cp =
                                        (CubicPoint)curveFromTraceTool.points[(i) % curveFromTraceTool.points.Count];
                                    Vector3 vWorldPos = Vector3.TransformCoordinate(cp.vPos, mat);
                                    Vector3 vLocalPos = Vector3.TransformCoordinate(vWorldPos, Matrix.Invert(initialComponentIn.frame.CombinedTransformationMatrix));

                                    CutPointInfo cpInfoIndex = CreateCutPointInfo(initialComponentIn, vLocalPos, projDirLocal, null, null);

                                    ar_cutPtInfo[i] = cpInfoIndex;
                                }//end for
                            }
                            );//end Parallel.ForEach
                        }//end else

                    
                    }//end if (hasReference)

                    // This loop runs for both strategies. With a reference it only gathers the
                    // precomputed infos in curve order and drops null slots. Without one it
                    // projects each sample to the screen and thins the samples.
                    for (int i = 0; i < totalCount; i++)
                    {
                        CubicPoint cp =
                            (CubicPoint)curveFromTraceTool.points[(i) % curveFromTraceTool.points.Count];
                        Vector3 vWorldPos = Vector3.TransformCoordinate(cp.vPos, mat);

                        if (hasReference)
                        {
                            CutPointInfo cpInfoIndex = ar_cutPtInfo[i];
                            if (cpInfoIndex != null)
                                cutPointInfos.Add(cpInfoIndex);
                        }
                        else
                        {
                            // The returned Z is the normalized depth. Only points strictly between
                            // 0 and 1 lie between the near and far planes and are recorded. Points
                            // behind the camera or clipped away are dropped.
                            Vector3 vScrPos = ((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(vWorldPos);
                            if (vScrPos.Z > 0 && vScrPos.Z < 1)
                            {
                                if (vScrPosRecord.Count == 0)
                                {
                                    vScrPosRecord.Add(vScrPos);
                                    vWorldPosRecord.Add(vWorldPos);
                                }
                                else
                                {
                                    Vector3 vPrevScrPos = (Vector3)vScrPosRecord[vScrPosRecord.Count - 1];
                                    // Example with dist2 = 4: after (100,100), a point at
                                    // (103,102) is skipped because neither difference exceeds 4. A
                                    // point at (105,100) is kept.
                                    if (Math.Abs(vScrPos.X - vPrevScrPos.X) > dist2 || Math.Abs(vScrPos.Y - vPrevScrPos.Y) > dist2)
                                    {
                                        vScrPosRecord.Add(vScrPos);
                                        vWorldPosRecord.Add(vWorldPos);
                                    }
                                    else
                                    {
                                        // A skipped point is still forced in when it is bound to a
                                        // mesh vertex or is the final sample, so the route keeps
                                        // exact vertex hits and always reaches its end.
                                        if ((cp.obj != null && cp.obj is Vertex) || i == totalCount - 1)//always add last point
                                        {
                                            if (vScrPosRecord.Count > 1)
                                            {
                                               
                                                // A previous point closer than half of dist2 is
                                                // dropped to make room, so the list does not get two
                                                // nearly equal points. Both the screen and world
                                                // records drop it, so the two lists stay in step.
                                                if (Math.Abs(vScrPos.X - vPrevScrPos.X) < 0.5f * dist2 && Math.Abs(vScrPos.Y - vPrevScrPos.Y) < 0.5f * dist2)
                                                {
                                                    vScrPosRecord.RemoveAt(vScrPosRecord.Count - 1);
                                                    vWorldPosRecord.RemoveAt(vWorldPosRecord.Count - 1);
                                                }
                                            }
                                            vScrPosRecord.Add(vScrPos);
                                            vWorldPosRecord.Add(vWorldPos);                                        
                                        }
                                    }
                                }
                            }
                        }
                    }//end for
                }


                // Screen picking needs at least two kept points to make one segment; otherwise
                // nothing is cut.
                if (vScrPosRecord.Count < 2 && !hasReference)
                    return newAddedQuadEdges2;
                // The initial* pick fields are cleared so that each FindDetectedItem call below
                // starts from a clean state.
                ClearInitialSplineCutInfo();
                ArrayList realCutInfos = new ArrayList();
                if (hasReference)
                {
                    realCutInfos = cutPointInfos;
                }
                else
                {
                    //detect vertex, edge or poly under cursor position
                    while (true)
                    {
                        // Each pass repeats the picking over all recorded points. A pass that
                        // finds qualifying polygons optimises them and redraws, then picks again.
                        // The loop ends only on a pass with none.
                        realCutInfos.Clear();
                        ArrayList colidedPolyList = new ArrayList();
                        for (int k = 0; k < vScrPosRecord.Count; k++)
                        {
                            // A cancel during picking returns a new empty list. The mesh has not
                            // been changed at this point.
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                return new ArrayList();
                            Vector3 vScrPos = (Vector3)vScrPosRecord[k];
                            Vector3 vWorldPos = (Vector3)vWorldPosRecord[k];

                                // FindDetectedItem writes the vertex, edge, polygon, face and
                                // texture hit under the screen point into the shared initial*
                                // fields through ref parameters.
                                FindDetectedItem(vScrPos.X, vScrPos.Y, ref initialComponent,
                                    ref initialVertex, ref initialEdge, ref initialEdgePos,
                                    ref initialPoly, ref initialFaceIndex, ref initialFaceEdgeIndex, ref initialPolyPt,
                                    ref initialPolyPtTxU, ref initialPolyPtTxV);
                            // An info is added for every screen point, even a miss, so
                            // realCutInfos stays index-aligned with vScrPosRecord. A miss keeps
                            // null vertex, edge and poly.
                            CutPointInfo cpInfo = new CutPointInfo();
                            realCutInfos.Add(cpInfo);
                            // A hit counts only if it is on the target component and inside the
                            // one-pixel-inset safe region. Hits on other components or at the
                            // border stay empty.
                            if (initialComponent == initialComponentIn && safeRegion.Contains(vScrPos.X, vScrPos.Y))
                            {
                                cpInfo.vertex = initialVertex;
                                cpInfo.edge = initialEdge;
                                cpInfo.edgePos = initialEdgePos;
                                cpInfo.poly = initialPoly;
                                cpInfo.faceIndex = initialFaceIndex;
                                cpInfo.faceEdgeIndex = initialFaceEdgeIndex;
                                cpInfo.polyPt = initialPolyPt;
                                cpInfo.polyPtTxU = initialPolyPtTxU;
                                cpInfo.polyPtTxV = initialPolyPtTxV;
                                // The polygons touched by the hit are gathered: the polygon
                                // itself, both sides of a hit edge (boundary sides are null and
                                // skipped), or every polygon around a hit vertex.
                                if (cpInfo.poly != null)
                                {
                                    colidedPolyList.Add(cpInfo.poly);
                                }
                                else if (cpInfo.edge != null)
                                {
                                    BasePolygon polyA = ((Edge)cpInfo.edge).GetPolyA();
                                    if (polyA != null)
                                        colidedPolyList.Add(polyA);
                                    BasePolygon polyB = ((Edge)cpInfo.edge).GetPolyB();
                                    if (polyB != null)
                                        colidedPolyList.Add(polyB);
                                }
                                else if (cpInfo.vertex != null)
                                {
                                    foreach (var item in ((Vertex)cpInfo.vertex).GetAllPolysFromSmoothGroups())
                                    {
                                        colidedPolyList.Add(item);
                                    }
                                }
                                //检测在世界空间坐标里，两个点是否相差太远，目的是用来应对将绘制点放在Mesh表面之内被被截断光滑组的情，以去除突兀而生成对象的点，亦即在世界坐标里相隔甚远的两个点。
                                if (isFromDrawMeshTool && modelDesigner.sceneExplorerControl.HasRetopoReferenceObjectVisible)
                                {
                                    // In draw-mesh mode with a retopology reference shown, a hit
                                    // is dropped when its mesh position lies more than twice the
                                    // half-gizmo size, in world units, from the spline point. This
                                    // removes picks that jumped to a distant surface.
                                    ReferenceVector3 srcPosWorld = CutPointInfo.GetPosition(cpInfo);
                                    if (srcPosWorld != null)
                                    {
                                        Vector3 deltaWorldSpace = vWorldPos - srcPosWorld.v;
                                        Vector2 rectFactorSize=new Vector2(My3DUtil.RetopoScrZDistTolerance, My3DUtil.RetopoScrZDistTolerance);
                                        float halfGizmoSize = 0.5f * My3DUtil.GetGismoWroldSpaceHalfSizeStatic(((AbstractGraphicWindow)modelDesigner.graphicWindow), srcPosWorld.v, rectFactorSize);
                                        if (deltaWorldSpace.Length() > 2f * halfGizmoSize)
                                        {
                                            cpInfo.vertex = null;
                                            cpInfo.edge = null;
                                            cpInfo.poly = null;
                                        }
                                    } // end if (srcPosWorld != null)
                                } // end  if (isFromDrawMeshTool && modelDesigner.sceneExplorerControl.HasRetopoReferenceObjectVisible)
                            }
                        }
                        // The polygon list may hold one polygon many times. Setting generalFlag on
                        // all of them, then clearing it on first visit, keeps each polygon once
                        // and leaves every flag false afterwards.
                        ArrayList uniqueCPolyList = new ArrayList();
                        if (colidedPolyList.Count > 0)
                        {
                            foreach (var item in colidedPolyList)
                            {
                                ((Polygon)item).generalFlag = true;
                            }
                            foreach (Polygon item in colidedPolyList)
                            {
                                        if (((Polygon)item).generalFlag)
                                        {
                                            ((Polygon)item).generalFlag = false;
                                            // Only polygons whose vertex-info entry has a non-zero
                                            // vertexOffset or a triFaces list are kept. These are
                                            // the ones handed to OptimizePolygons.
                                            if (initialComponentIn.ar_PolyVertexInfos[((Polygon)item).polyIndexInArray].vertexOffset != 0
                                                || initialComponentIn.ar_PolyVertexInfos[((Polygon)item).polyIndexInArray].triFaces != null)
                                            {
                                                uniqueCPolyList.Add(item);  
                                            }
                                        }                                      
                            }
                            colidedPolyList = uniqueCPolyList;
                        }
                        //图元已经删除的polygons不检测
                        if (colidedPolyList.Count > 0)
                        {
                            // After optimising, the mesh, screen rectangles and views are
                            // refreshed before the next pass, so the next FindDetectedItem works
                            // on the changed geometry.
                            Component.OptimizePolygons(initialComponentIn, true, colidedPolyList);
                            initialComponentIn.UpdateMesh();
                            initialComponentIn.UpdatePolygonScrRect();
                            ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                            graphicWindow.FullRender();
                        }
                        else
                        {
                            break;
                        }
                    }//end while (true)
                }//end else (非projDirs != null)

                // The interior cut infos are scanned for two kinds of redundancy and marked with
                // generalFlag. When any are found, this flag also turns off the route check that
                // runs after surface cuts.
                bool shouldRemoveSomeCuts = false;//delete "middle points" of colinear points - 不添加末点情况
                for (int i = 1; i < realCutInfos.Count - 1; i++)
                {
                    CutPointInfo cutInfoPre = (CutPointInfo)realCutInfos[i - 1];
                    CutPointInfo cutInfo = (CutPointInfo)realCutInfos[i];
                    CutPointInfo cutInfoNext = (CutPointInfo)realCutInfos[i + 1];
                    // Example: infos on edges E, E, E, F. At i = 1 the previous, current and next
                    // are all on E, so index 1 is marked and the run E,E,E becomes E,E. At i = 2
                    // the next is F, so nothing is marked.
                    if ((cutInfoPre.edge != null) && (cutInfo.edge == cutInfoPre.edge) && (cutInfoNext.edge == cutInfoPre.edge))
                    {
                        if (!isSurfaceCut)
                        {
                            cutInfo.generalFlag = true;
                            shouldRemoveSomeCuts = true;
                        }
                    }
                    else
                    {
                        // A following info on the same vertex as the current one is marked
                        // instead. This removes consecutive repeats of a vertex hit.
                        if (cutInfoNext.vertex != null)
                        {
                            if (cutInfoNext.vertex == cutInfo.vertex)
                            {
                                cutInfoNext.generalFlag = true;
                                shouldRemoveSomeCuts = true;
                            }
                        }
                    }
                }
                if (shouldRemoveSomeCuts)
                {
                    // The unmarked infos are copied into a new list in their original order.
                    // Indices after this point refer to the compacted list.
                    ArrayList compacteRealCutInfos = new ArrayList();
                    foreach (CutPointInfo item in realCutInfos)
                    {
                        if (!item.generalFlag)
                            compacteRealCutInfos.Add(item);
                    }
                    realCutInfos.Clear();
                    realCutInfos = compacteRealCutInfos;
                }
                // cutRoutes holds division routes, each a list of CutPoints added through
                // AddSplineCutPoint2. surfaceRoutes holds one list per surface segment. The two
                // hashtables gather cut points per edge and per polygon for the later geometry
                // edits.
                ArrayList cutRoutes = new ArrayList();
                ArrayList cutResultInEdges = new ArrayList();
                ArrayList surfaceRoutes = new ArrayList();
                Hashtable CutPointsOnEdge = new Hashtable();
                Hashtable CutPointsOnPoly = new Hashtable();
                ModelDesigner.CutPoint prePrevCutPoint = null;
                // cPts[i] is the CutPoint object at cut info i. Segments i-1 and i share it as
                // tail and head, so later edits to that point, such as turning an edge hit into a
                // vertex, reach both segments.
                ModelDesigner.CutPoint[] cPts = new ModelDesigner.CutPoint[realCutInfos.Count];
                // inserVertIndices[i] holds the interior CutPoints of segment i, without its two
                // ends. It stays null when the segment had only its ends.
                ArrayList[] inserVertIndices = new ArrayList[cPts.Length];
                // isSelfCutRoute[i] is true when segment i produced at least two cut points. Both
                // the surface stuffing and the final check read only those segments.
                bool[] isSelfCutRoute = new bool[cPts.Length];
                //Second,deep into the nested loop
                Matrix matInvSurface = Matrix.Identity;
                // The inverse of the component's combined transform turns the world-space
                // projection directions in projDirs into the component's local space.
                if (initialComponentIn != null)
                    matInvSurface = Matrix.Invert(initialComponentIn.frame.CombinedTransformationMatrix);
                // Segment i runs from cut info i to info i+1, wrapping to 0 on a closed loop. An
                // open route skips the last index, so n infos give n-1 segments.
                for (int i = 0; i < realCutInfos.Count; i++) {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                        break;
                    if (!isCloseLoop && i == realCutInfos.Count - 1)
                        break;

                    // cutPoints is the shared field that FindCutsSameComponent's result is read
                    // from. It is cleared per segment so a result from an earlier segment is never
                    // reused.
                    ClearUnderCursorSplineCutInfo();
                    cutPoints = null;

                    CutPointInfo curCut = (CutPointInfo)realCutInfos[i];
                    CutPointInfo nextCut = (CutPointInfo)realCutInfos[(i + 1) % realCutInfos.Count];
                    ModelDesigner.CutPoint curCutPoint = cPts[i];
                    ModelDesigner.CutPoint nextCutPoint = cPts[(i + 1) % realCutInfos.Count];

                    Vector3 projDirCur = Vector3.Zero;
                    Vector3 projDirNext = Vector3.Zero;
                    if (projDirs != null)
                    {
                        // projDirs is indexed by the compacted cut-info index and wraps like the
                        // segments. Both end directions go into local space and are normalized.
                        projDirCur = projDirs[i];
                        projDirNext = projDirs[(i + 1) % realCutInfos.Count];
                        projDirCur = My3DUtil.NormalizeVector3((Vector3.TransformNormal(projDirCur, matInvSurface)));
                        projDirNext = My3DUtil.NormalizeVector3((Vector3.TransformNormal(projDirNext, matInvSurface)));
                    }
                    // Both ends must have hit something. Their pick data is copied into the
                    // initial* (start) and underCursor* (end) fields that FindCutsSameComponent
                    // works from.
                    if ((curCut.vertex!=null || curCut.edge!=null || curCut.poly!=null )
                        && (nextCut.vertex != null || nextCut.edge != null || nextCut.poly != null ))
                    {
                        initialVertex = curCut.vertex;
                        initialEdge = curCut.edge;
                        initialEdgePos = curCut.edgePos;
                        initialPoly = curCut.poly;
                        initialFaceIndex = curCut.faceIndex;
                        initialFaceEdgeIndex = curCut.faceEdgeIndex;
                        initialPolyPt = curCut.polyPt;
                        initialPolyPtTxU = curCut.polyPtTxU;
                        initialPolyPtTxV = curCut.polyPtTxV;
                        //
                        underCursorVertex = nextCut.vertex;
                        underCursorEdge = nextCut.edge;
                        underCursorEdgePos = nextCut.edgePos;
                        underCursorPoly = nextCut.poly;
                        underCursorFaceIndex = nextCut.faceIndex;
                        underCursorFaceEdgeIndex = nextCut.faceEdgeIndex;
                        underCursorPolyPt = nextCut.polyPt;
                        underCursorPolyPtTxU = nextCut.polyPtTxU;
                        underCursorPolyPtTxV = nextCut.polyPtTxV;
                        //
                        initialComponent = underCursorComponent = initialComponentIn;
                    }
                    else
                    {
                        // When either end missed, the pick fields and both components are cleared.
                        // The component test below then fails, and the route in progress is closed
                        // off.
                        initialVertex = null;
                        initialEdge = null;
                        initialPoly = null;
                        //
                        underCursorVertex = null;
                        underCursorEdge = null;
                        underCursorPoly = null;
                        initialComponent = underCursorComponent = null;
                        // 由于没有找到构件，所以这里不continue，也没有必要了
                    }

                    //过滤掉在同一个多边形和同一个端点上变来变去且具有少数边数的起始点和结束点
                    if (isSurfaceCut || (
                        (initialPoly == null || underCursorPoly != initialPoly)
                            && (initialVertex == null || underCursorVertex != initialVertex)))
                    {
                        // The segment is cut only when both ends lie on the same component and
                        // that component is the target. Otherwise the pick state is reset.
                        if ((initialComponent != null) && (underCursorComponent != null)
                            && (initialComponent == underCursorComponent) && (initialComponent == initialComponentIn))
                        {
                            // All three flags are set to false and not changed, so the block they
                            // guard always runs.
                            bool bTmp0 = false;
                            bool bTmp1 = false;
                            bool bTmp2 = false;

                            if (!bTmp0 && !bTmp1 && !bTmp2)
                            {
                                // Two ends in the same polygon have no edge between them. A
                                // surface cut joins them directly with two face CutPoints. A
                                // division cut leaves cutPoints null, so the segment produces
                                // nothing.
                                if (initialPoly != null && underCursorPoly == initialPoly)
                                {
                                    if (isSurfaceCut)
                                    {
                                        cutPoints = new ArrayList();
                                        ModelDesigner.CutPoint pt1 = new ModelDesigner.CutPoint();
                                        pt1.poly = initialPoly;
                                        pt1.faceIndex = initialFaceIndex;
                                        pt1.faceEdgeIndex = initialFaceEdgeIndex;
                                        pt1.facePoint = initialPolyPt;
                                        pt1.facePointTxU = initialPolyPtTxU;
                                        pt1.facePointTxV = initialPolyPtTxV;
                                        //
                                        ModelDesigner.CutPoint pt2 = new ModelDesigner.CutPoint();
                                        pt2.poly = underCursorPoly;
                                        pt2.faceIndex = underCursorFaceIndex;
                                        pt2.faceEdgeIndex = underCursorFaceEdgeIndex;
                                        pt2.facePoint = underCursorPolyPt;
                                        pt2.facePointTxU = underCursorPolyPtTxU;
                                        pt2.facePointTxV = underCursorPolyPtTxV;

                                        cutPoints.Add(pt1);
                                        cutPoints.Add(pt2);
                                    }
                                }
                                else
                                {
                                    {
                                        cutPoints = new ArrayList();
                                        // With a projDirs list, the direction used is the
                                        // normalized sum of both ends' local directions. Example:
                                        // (1,0,0) and (0,1,0) sum to (1,1,0), which normalizes to
                                        // about (0.707, 0.707, 0). Otherwise projDirLocal is used,
                                        // and with no reference it stays null.
                                        ReferenceVector3 refDirVect3 = null;
                                        if (hasReference)
                                        {
                                            refDirVect3 = new ReferenceVector3(projDirLocal);
                                            if (projDirs != null)
                                            {
                                                refDirVect3.v = My3DUtil.NormalizeVector3(projDirCur + projDirNext);
                                            }
                                        }
                                        //
                                        FindCutsSameComponent(0, 0, false,refDirVect3,
                                                    excludedVertFlags, excludePolys, true, i);
                                    }
                                }

                                // Only a result with at least two points forms a segment. The
                                // first and last points are the segment ends, and anything between
                                // them is stored as inserted points.
                                if (cutPoints != null && cutPoints.Count > 1)
                                {
                                        isSelfCutRoute[i] = true;
                                        if (cutPoints.Count > 2)
                                        {
                                            inserVertIndices[i] = new ArrayList();
                                            for (int k = 1; k < cutPoints.Count - 1; k++)
                                            {
                                                inserVertIndices[i].Add(cutPoints[k]);
                                            }
                                        }
                                        nextCutPoint = (ModelDesigner.CutPoint)cutPoints[cutPoints.Count - 1];
                                        //Save "head" cut point for next to use
                                        if (curCutPoint != null)
                                            cutPoints[0] = curCutPoint;
                                        // If the previous segment already fixed a CutPoint at this
                                        // index, it replaces the new head. The two segments then
                                        // share one object.
                                        curCutPoint = (ModelDesigner.CutPoint)cutPoints[0];
                                        //
                                        if (i == realCutInfos.Count - 1)
                                        {
                                            // On the closing segment of a loop, the tail is
                                            // replaced by the route's first CutPoint so the loop
                                            // ends on the object it started from.
                                            if (cPts[0] != null)
                                                cutPoints[cutPoints.Count - 1] = cPts[0];
                                        }
                                        nextCutPoint = (ModelDesigner.CutPoint)cutPoints[cutPoints.Count - 1];

                                        // Vertex and edge points go into the division route
                                        // through AddSplineCutPoint2, which is also given the
                                        // point before them. When it returns true, the pick state
                                        // is reset to that point so the next step starts there.
                                        for (int j = 0; j < cutPoints.Count; j++)
                                        {
                                            ModelDesigner.CutPoint curCutPoint2 = (ModelDesigner.CutPoint)cutPoints[j];
                                            if (curCutPoint2.vertex != null)
                                            {
                                                if (AddSplineCutPoint2(cutResultInEdges,
                                                    curCutPoint2,
                                                    prePrevCutPoint))
                                                {
                                                    ClearInitialSplineCutInfo();
                                                    initialComponent = (Component)curCutPoint2.vertex.component;
                                                    initialVertex = curCutPoint2.vertex;
                                                }
                                            }
                                            else if (curCutPoint2.edge != null)
                                            {
                                                if (AddSplineCutPoint2(cutResultInEdges,
                                                        curCutPoint2,
                                                        prePrevCutPoint))
                                                {
                                                    ClearInitialSplineCutInfo();
                                                    initialComponent = (Component)curCutPoint2.edge.component;
                                                    initialEdge = curCutPoint2.edge;
                                                    initialEdgePos = curCutPoint2.edgePosition;
                                                }
                                            }
                                            else if (curCutPoint2.poly != null)
                                            {
                                                // Face points are not added to the route. They only
                                                // move the pick state onto the polygon position.
                                                ClearInitialSplineCutInfo();
                                                initialComponent = (Component)curCutPoint2.poly.component;
                                                initialPoly = curCutPoint2.poly;
                                                initialFaceIndex = curCutPoint2.faceIndex;
                                                initialFaceEdgeIndex = curCutPoint2.faceEdgeIndex;
                                                initialPolyPt = curCutPoint2.facePoint;
                                                initialPolyPtTxU = curCutPoint2.facePointTxU;
                                                initialPolyPtTxV = curCutPoint2.facePointTxV;
                                            }
                                            // prePrevCutPoint trails by one point and carries over
                                            // between segments, until a break in the route resets
                                            // it.
                                            prePrevCutPoint = curCutPoint2;
                                        }
                                } //end if (cutPoints != null && cutPoints.Count > 1)
                                else
                                {
                                    // With no usable result, the trailing point and pick state are
                                    // reset, except when both ends share a polygon.
                                    if (initialPoly == null || initialPoly != underCursorPoly)
                                    {
                                        prePrevCutPoint = null;
                                        ClearInitialSplineCutInfo();
                                    }
                                }
                            }
                        }
                        else
                        {
                            initialComponent = null;
                            prePrevCutPoint = null;
                            ClearInitialSplineCutInfo();
                        }

                        // cPts[i] and cPts[i+1] are stored here (the head and tail just chosen),
                        // so the next segment picks up this tail as its head.
                        cPts[i] = curCutPoint;
                        cPts[(i + 1) % realCutInfos.Count] = nextCutPoint;
                        // A null initialComponent marks a break. A route in progress with at least
                        // two points is saved, and a new route is started.
                        if (initialComponent == null)
                        {

                            //全新起点，必须先添加前次数据到arList,并且去掉前次继续存在的信息
                            //比如前一次是以一个被剪断新顶点终结而获得的终点，那么本次的起点也是它，但是没有获取到它的有关信息，则就置为起始重新开始                          
                            if (cutResultInEdges.Count > 1)
                            {
                                cutRoutes.Add(cutResultInEdges);

                                //clear initial detecting data
                                prePrevCutPoint = null;
                                ClearInitialSplineCutInfo();
                            }

                            cutResultInEdges = new ArrayList();
                        }
                    }
                }
                // The last open route is saved once the loop ends, if it has at least two points.
                if (cutResultInEdges.Count > 1)
                {
                    cutRoutes.Add(cutResultInEdges);

                }//end add of 边界上的切开路径               


                //Third, stuffing cut routes information/ add their starting and ending points to stuff cache for they much be maintained before doing Divisions
                //   besides, adjacent points of a point on the route should be found and stuffed
                if (isSurfaceCut)
                {
                        //First, start/end points stuffing
                        for (int j = 0; j < realCutInfos.Count; j++)
                        {
                            // First pass: each self-cut segment becomes its own list, from head
                            // through inserted points to tail. An open route stops before the
                            // unused last index.
                            if (isSelfCutRoute[j])
                            {
                                if (!isCloseLoop && j == realCutInfos.Count - 1)
                                    break;
                                ModelDesigner.CutPoint cutPt0 = cPts[j];
                                ModelDesigner.CutPoint cutPt1 = cPts[(j + 1) % realCutInfos.Count];
                                ArrayList cutPts = new ArrayList();
                                surfaceRoutes.Add(cutPts);
                                cutPts.Add(cutPt0);
                                if (inserVertIndices[j] != null)
                                {
                                    for (int u = 0; u < inserVertIndices[j].Count; u++)
                                    {
                                        cutPts.Add(inserVertIndices[j][u]);
                                    }
                                }
                                cutPts.Add(cutPt1);
                                for (int l = 0; l < cutPts.Count; l++)
                                {
                                    ModelDesigner.CutPoint curCutPoint2 = (ModelDesigner.CutPoint)cutPts[l];
                                    // adjCutPts is reset here, in a separate pass before any
                                    // neighbours are added. A shared end point is then cleared
                                    // only once and keeps the neighbours from both of its
                                    // segments.
                                    curCutPoint2.adjCutPts = new ArrayList();
                                }
                            }
                        }
                        // Second pass: the same point lists are rebuilt to record edge cut points,
                        // neighbours and touched polygons. These lists are not stored.
                        for (int j = 0; j < realCutInfos.Count; j++)
                        {
                            if (isSelfCutRoute[j])
                            {
                                if (!isCloseLoop && j == realCutInfos.Count - 1)
                                    break;
                                ModelDesigner.CutPoint cutPt0 = cPts[j];
                                ModelDesigner.CutPoint cutPt1 = cPts[(j + 1) % realCutInfos.Count];
                                ArrayList cutPts = new ArrayList();
                                cutPts.Add(cutPt0);
                                if (inserVertIndices[j] != null)
                                {
                                    for (int u = 0; u < inserVertIndices[j].Count; u++)
                                    {
                                        cutPts.Add(inserVertIndices[j][u]);
                                    }
                                }
                                cutPts.Add(cutPt1);
                                //detecting all adjacent cut points for Util.BreakupCutPath2.
                                for (int l = 0; l < cutPts.Count; l++)
                                {
                                    ModelDesigner.CutPoint curCutPoint2 = (ModelDesigner.CutPoint)cutPts[l];
                                    ModelDesigner.CutPoint pre, next;
                                    pre = (ModelDesigner.CutPoint)cutPts[(cutPts.Count + l - 1) % cutPts.Count];
                                    next = (ModelDesigner.CutPoint)cutPts[(l + 1) % cutPts.Count];
                                    if (curCutPoint2.edge != null)
                                    {
                                        #region//save edge cut pt -two different routes can not both hold a position point cut index
                                        {
                                            // Each edge keeps a list of distinct CutPoints on it.
                                            // The Contains check stops a shared end point from
                                            // being counted twice.
                                            if (CutPointsOnEdge[curCutPoint2.edge] == null)
                                                CutPointsOnEdge[curCutPoint2.edge] = new ArrayList();
                                            ArrayList arTmp = (ArrayList)CutPointsOnEdge[curCutPoint2.edge];
                                            if (!arTmp.Contains(curCutPoint2))
                                            {
                                                arTmp.Add(curCutPoint2);
                                            }
                                        }
                                        #endregion
                                    }
                                    if (curCutPoint2.adjCutPts == null)
                                        curCutPoint2.adjCutPts = new ArrayList();
                                    //first:
                                    if (l == 0)
                                    {
                                        // An end point gets one neighbour from its own segment.
                                        // Example: segment [A, M, B] gives A {M}, M {A, B} and B
                                        // {M}. If B also starts the next segment [B, N, C], B ends
                                        // with {M, N}.
                                        curCutPoint2.adjCutPts.Add(next);
                                    }
                                    //last:
                                    else if (l == cutPts.Count - 1)
                                    {
                                        curCutPoint2.adjCutPts.Add(pre);
                                    }
                                    //middle
                                    else
                                    {
                                        curCutPoint2.adjCutPts.Add(pre);
                                        curCutPoint2.adjCutPts.Add(next);
                                    }
                                    //save poly cut point
                                    {
                                        // The point is filed under every polygon it touches: all
                                        // polygons around a vertex, the existing sides of an edge,
                                        // or its own polygon. These lists feed DividePolygon.
                                        ArrayList involvedPolys = new ArrayList();
                                        if (curCutPoint2.vertex != null)
                                        {
                                            foreach (Polygon poly in ((Vertex)curCutPoint2.vertex).GetAllPolysFromSmoothGroups())
                                            {
                                                involvedPolys.Add(poly);
                                            }
                                        }
                                        else if (curCutPoint2.edge != null)
                                        {
                                            BasePolygon polyA = ((Edge)curCutPoint2.edge).GetPolyA();
                                            BasePolygon polyB = ((Edge)curCutPoint2.edge).GetPolyB();
                                            // GetPolyA or GetPolyB can be null on a boundary edge;
                                            // only non-null polygons are added.
                                            if (polyA != null)
                                                involvedPolys.Add(polyA);
                                            if (polyB != null)
                                                involvedPolys.Add(polyB);
                                        }
                                        else if (curCutPoint2.poly != null)
                                        {
                                            involvedPolys.Add(curCutPoint2.poly);
                                        }

                                        foreach (Polygon involvedPoly in involvedPolys)
                                        {
                                            if (CutPointsOnPoly[involvedPoly] == null)
                                                CutPointsOnPoly[involvedPoly] = new ArrayList();
                                            ((ArrayList)CutPointsOnPoly[involvedPoly]).Add(curCutPoint2);
                                        }
                                    }//end if

                                }
                            }//end if (isSelfCutRoute[j])
                        }
                }

                //Stuf Cut ROute: allocate space - only applied in cut surface mode, in division mode we know little at this point
                if (isSurfaceCut)
                {
                    // Space is estimated before any geometry is added. Each edge cut point needs
                    // one new edge, each cut edge needs one vertex more than its cut points, and
                    // each touched polygon is budgeted 12.
                    int newEdgeNeedCount = 0;
                    int newVertNeedCount = 0;
                    int newPolyNeedCount = 0;
                    foreach (Edge edge in CutPointsOnEdge.Keys)
                    {
                        ArrayList cutPtsOnEdge = (ArrayList)CutPointsOnEdge[edge];
                        newEdgeNeedCount += cutPtsOnEdge.Count;
                        // Example: an edge with 3 cut points adds 3 to the edge count and 4 to the
                        // vertex count. With 5 touched polygons the polygon count is 60, and the
                        // allocation below doubles all three counts.
                        newVertNeedCount += cutPtsOnEdge.Count + 1;//每个共享它的poly均要增加一个
                    }
                    foreach (Polygon poly in CutPointsOnPoly.Keys)
                    {
                        newPolyNeedCount += 12;
                    }
                    //初始空间多设置一倍，以花钱买时间
                    initialComponentIn.AllocateNewGeometryInMemory(
                     newEdgeNeedCount * 2, newVertNeedCount * 2, newPolyNeedCount * 2);
                    //Cut路径的真实断开，留长度差
                    foreach (Edge edge in CutPointsOnEdge.Keys)
                    {
                        ArrayList cutPtsOnEdge = (ArrayList)CutPointsOnEdge[edge];
                        // Sorting by edge position gives the order of positions passed to
                        // InsertVerticesOnAnEdge.
                        cutPtsOnEdge.Sort(new ModelDesigner.CutPointEdgeSortByPosClass());
                        ArrayList allPositions = new ArrayList();
                        foreach (ModelDesigner.CutPoint cp in cutPtsOnEdge)
                        {
                            allPositions.Add(cp.edgePosition);
                        }
                        ArrayList addedVertices;
                        ArrayList addedEdges;
                        Util.InsertVerticesOnAnEdge((Component)edge.component, edge, allPositions,
                            false, out addedVertices, out addedEdges);

                        // addedVertices is read index by index against the sorted cut points. Each
                        // edge cut point becomes a vertex cut point. The polygon lists and routes
                        // hold the same objects, so they see this change.
                        for (int u = 0; u < cutPtsOnEdge.Count; u++)
                        {
                            ModelDesigner.CutPoint cp = (ModelDesigner.CutPoint)cutPtsOnEdge[u];
                            Vertex vert = (Vertex)addedVertices[u];
                            cp.edge = null;
                            cp.vertex = vert;
                        }
                    }
                    {
                        {
                            // Polygons removed from the component by an earlier division are
                            // skipped. The others are divided at their collected cut points.
                            foreach (Polygon poly in CutPointsOnPoly.Keys)
                            {
                                if (poly.ContainedInComponent())
                                {
                                    ArrayList cutpts = (ArrayList)CutPointsOnPoly[poly];
                                    DividePolygon(poly, cutpts);
                                }
                            }
                            //需要在DividePolygon完成后执行一次间隔UpdateMesh()
                            initialComponentIn.UpdateMesh();
                            //需要将Polygon的flag进行复位
                            if (excludePolys != null)
                            {
                                // With excludePolys, the OnPositiveSide flag is set on exactly the
                                // excluded polygons still in the component. The edge choice below
                                // reads these flags.
                                for (int i = 0; i < initialComponentIn.ar_PolygonModelingAidInfos.Length; i++)
                                {
                                    initialComponentIn.ar_PolygonModelingAidInfos[i].OnPositiveSide = false;
                                }
                                foreach (Polygon cutPoly in excludePolys)
                                {
                                    if (cutPoly.ContainedInComponent())
                                        initialComponentIn.ar_PolygonModelingAidInfos[cutPoly.polyIndexInArray].OnPositiveSide = true;
                                }
                            }


                            // For each pair of consecutive points in a surface route, the edge
                            // joining their two vertices is looked up. Pairs where either point is
                            // not a vertex add nothing.
                            ArrayList result = new ArrayList();
                            foreach (ArrayList cutPts in surfaceRoutes)
                            {
                                for (int i = 0; i < cutPts.Count - 1; i++)
                                {
                                    ModelDesigner.CutPoint cur = (ModelDesigner.CutPoint)cutPts[i];
                                    ModelDesigner.CutPoint next = (ModelDesigner.CutPoint)cutPts[(i + 1) % cutPts.Count];
                                    ArrayList candidates = new ArrayList();
                                    if (cur.vertex != null && next.vertex != null)
                                    {
                                        foreach (Edge ed in ((Vertex)cur.vertex).GetEdgeArray())
                                        {
                                            if (ed.GetVertA() == next.vertex || ed.GetVertB() == next.vertex)
                                            {
                                                candidates.Add(ed);
                                                //在排除时，优先选择两侧多边形的flag都设为false的
                                                if (excludePolys == null)
                                                {
                                                    // Without excludePolys the first joining edge is
                                                    // taken. With it, every joining edge is collected so
                                                    // a choice can be made.
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (candidates.Count > 0)
                                    {
                                        // When there is more than one candidate, the first edge
                                        // whose two existing polygons are both unflagged is
                                        // chosen. Otherwise the first candidate is kept.
                                        Edge edge = (Edge)candidates[0];
                                        if (candidates.Count > 1 && excludePolys != null)
                                        {
                                            foreach (Edge item in candidates)
                                            {
                                                BasePolygon polyA = item.GetPolyA();
                                                BasePolygon polyB = item.GetPolyB();
                                                if (polyA != null && polyB != null
                                                    && !initialComponentIn.ar_PolygonModelingAidInfos[polyA.polyIndexInArray].OnPositiveSide
                                                    && !initialComponentIn.ar_PolygonModelingAidInfos[polyB.polyIndexInArray].OnPositiveSide
                                                    )
                                                {
                                                    edge = item;
                                                    break;
                                                }
                                            }
                                        }
                                        result.Add(edge);
                                    }
                                }
                            }

                            newAddedQuadEdges2 = result;

                        }// end else
                    }
                }// end if (isSurfaceCut)
                else
                {
                    //Otherwise, in cut division mode, quite a different approach is used
                    //First, sort cutPointsOnEdge and _CutPointsOnPoly by (same component/different components)
                    //Second, deal with same components
                    //Third, deal with multiple components

                    //Use a hashtable to sort component
                    Hashtable stufHash = new Hashtable();
                    // Division routes are keyed by the component of their first point (vertex,
                    // edge or polygon). Routes whose first point has none are left out.
                    ArrayList components = new ArrayList();                   
                    foreach (ArrayList routes in cutRoutes)
                    {
                        BaseComponent co = null;
                        ModelDesigner.CutPoint aCutPt = ((ModelDesigner.CutPoint)routes[0]);
                        if (aCutPt.vertex != null)
                        {
                            co = ((Vertex)aCutPt.vertex).component;
                        }
                        else if (aCutPt.edge != null)
                        {
                            co = ((Edge)aCutPt.edge).component;
                        }
                        else if (aCutPt.poly != null)
                        {
                            co = ((Polygon)aCutPt.poly).component;
                        }
                        if (co != null)
                        {
                            stufHash[routes] = co;
                            if (!components.Contains(co))
                                components.Add(co);
                        }
                    }

                    // All routes on one component are joined end to end into a single list, in
                    // route order. From here on cutRoutes holds one list per component.
                    ArrayList surfaceRoutes0 = new ArrayList();
                    foreach (Component co in components)
                    {
                        ArrayList subList = new ArrayList();
                        surfaceRoutes0.Add(subList);
                        foreach (ArrayList route in cutRoutes)
                        {
                            if (stufHash[route] != null && stufHash[route] == co)
                            {
                                foreach (Object item in route)
                                {
                                    subList.Add(item);
                                }
                            }
                        }
                    }

                    cutRoutes = surfaceRoutes0;


                    //----------------------------------------------------
                    //sort cut divide routes circulating array  to a (nonclose					)rectangle matrix
                    for (int i = 0; i < cutRoutes.Count; i++)
                    {
                        ArrayList curRoute = (ArrayList)cutRoutes[i];

                        // Points that fold back on themselves are removed repeatedly until a pass
                        // finds none or fewer than two remain. One removal can expose another.
                        if (curRoute.Count > 1)
                        {
                            //delete wrong circulated 0 length cut points

                            do
                            {
                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                    break;
                                ArrayList indexOfCircle = new ArrayList();
                                for (int k = 0; k < curRoute.Count; k++)
                                {
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                        break;
                                    ModelDesigner.CutPoint curPt = (ModelDesigner.CutPoint)curRoute[k];
                                    ModelDesigner.CutPoint pre = null;
                                    // In an open route the first point has no previous point and
                                    // the last has no next. Edge points at the ends are therefore
                                    // never removed by the neighbour rules.
                                    if (k > 0 || isCloseLoop)
                                        pre = (ModelDesigner.CutPoint)curRoute[(curRoute.Count + k - 1) % curRoute.Count];
                                    ModelDesigner.CutPoint next = null;
                                    if (k < curRoute.Count - 1 || isCloseLoop)
                                        next = (ModelDesigner.CutPoint)curRoute[(curRoute.Count + k + 1) % curRoute.Count];
                                    //
                                    if (curPt.edge != null)
                                    {
                                        if (pre != null && next != null)
                                        {
                                            // An edge point is removed when both neighbours are on
                                            // the same edge, or when one neighbour is on that edge
                                            // and the other is one of its end vertices.
                                            if (pre.edge == curPt.edge && next.edge == curPt.edge)
                                            {
                                                indexOfCircle.Add(curPt);
                                            }
                                            else
                                            {
                                                if (pre.edge == curPt.edge && next.vertex != null)
                                                {
                                                    if (next.vertex == ((Edge)curPt.edge).GetVertA()
                                                        || next.vertex == ((Edge)curPt.edge).GetVertB())
                                                    {
                                                        indexOfCircle.Add(curPt);
                                                        continue;
                                                    }
                                                }
                                                if (next.edge == curPt.edge && pre.vertex != null)
                                                {
                                                    if (pre.vertex == ((Edge)curPt.edge).GetVertA()
                                                        || pre.vertex == ((Edge)curPt.edge).GetVertB())
                                                    {
                                                        indexOfCircle.Add(curPt);
                                                        continue;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (curPt.vertex != null)
                                    {
                                        // A vertex point equal to the previous point's vertex is a
                                        // repeat and is removed.
                                        if (k > 0 && pre != null && pre.vertex == curPt.vertex)
                                        {
                                            indexOfCircle.Add(curPt);
                                        }
                                    }
                                }
                                if (indexOfCircle.Count == 0)
                                {
                                    break;
                                }
                                foreach (var item in indexOfCircle)
                                {
                                    curRoute.Remove(item);
                                }

                            } while (curRoute.Count >= 2);
                            {
                            // Points closer than four times the mouse selection allowance on
                            // screen are merged. Both points must lie in front of the camera (Z
                            // strictly between 0 and 1).
                            float maxDistAllowance = 4 * AnimationDesignGraphicWindow.mouseSelectionAllowance;
                            int vcount0 = curRoute.Count;
                            for (int k = 0; k < vcount0; k++)
                            {
                                ModelDesigner.CutPoint curPt0 = (ModelDesigner.CutPoint)curRoute[k];
                                ModelDesigner.CutPoint curPt1 = null;
                                if (k < curRoute.Count - 1 || isCloseLoop)
                                    curPt1 = (ModelDesigner.CutPoint)curRoute[(curRoute.Count + k + 1) % curRoute.Count];
                                if (curPt1 != null)
                                {
                                    if (curPt0.edge != null)
                                    {
                                        if (curPt1.edge == curPt0.edge)
                                        {
                                            Vector3 s2 = Vector3.TransformCoordinate(curPt0.GetPosition(), initialComponentIn.frame.CombinedTransformationMatrix);
                                            Vector3 e2 = Vector3.TransformCoordinate(curPt1.GetPosition(), initialComponentIn.frame.CombinedTransformationMatrix);
                                            Vector3 s2Scr = ((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(s2);
                                            Vector3 e2Scr = ((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(e2);
                                            if (s2Scr.Z > 0&&s2Scr.Z<1 && e2Scr.Z > 0&&e2Scr.Z<1
                                                && (float)Math.Sqrt((s2Scr.X - e2Scr.X) * (s2Scr.X - e2Scr.X)
                                                + (s2Scr.Y - e2Scr.Y) * (s2Scr.Y - e2Scr.Y)) < maxDistAllowance)
                                            {
                                                // Two close points on one edge become a single point
                                                // at their average edge position. Example: 0.30 and
                                                // 0.40 give 0.35. k is stepped back so the merged
                                                // point is compared with its new neighbour.
                                                curPt0.edgePosition = 0.5f * (curPt0.edgePosition + curPt1.edgePosition);
                                                curRoute.Remove(curPt1);
                                                vcount0--;
                                                k--;
                                            }
                                        }
                                        else
                                        {
                                            if (curPt1.vertex != null && (((Edge)curPt0.edge).GetVertA() == curPt1.vertex
                                                || ((Edge)curPt0.edge).GetVertB() == curPt1.vertex))
                                            {
                                                Vector3 s2 = Vector3.TransformCoordinate(curPt0.GetPosition(), initialComponentIn.frame.CombinedTransformationMatrix);
                                                Vector3 e2 = Vector3.TransformCoordinate(curPt1.GetPosition(), initialComponentIn.frame.CombinedTransformationMatrix);
                                                Vector3 s2Scr = ((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(s2);
                                                Vector3 e2Scr = ((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(e2); 
                                                if (s2Scr.Z > 0 && s2Scr.Z < 1 && e2Scr.Z > 0 && e2Scr.Z < 1
                                                    && (float)Math.Sqrt((s2Scr.X - e2Scr.X) * (s2Scr.X - e2Scr.X)
                                                    + (s2Scr.Y - e2Scr.Y) * (s2Scr.Y - e2Scr.Y)) < maxDistAllowance)
                                                {
                                                    // An edge point just before one of its own end
                                                    // vertices is removed, and the vertex is kept.
                                                    curRoute.Remove(curPt0);
                                                    vcount0--;
                                                    k--;
                                                }
                                            }
                                        }
                                    }
                                    else if (curPt0.vertex != null)
                                    {
                                        if (curPt1.edge != null)
                                        {
                                            if (((Edge)curPt1.edge).GetVertA() == curPt0.vertex || ((Edge)curPt1.edge).GetVertB() == curPt0.vertex)
                                            {
                                                Vector3 s2 = Vector3.TransformCoordinate(curPt0.GetPosition(), initialComponentIn.frame.CombinedTransformationMatrix);
                                                Vector3 e2 = Vector3.TransformCoordinate(curPt1.GetPosition(), initialComponentIn.frame.CombinedTransformationMatrix);
                                                Vector3 s2Scr = ((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(s2);
                                                Vector3 e2Scr = ((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(e2);
                                                if (s2Scr.Z > 0 && s2Scr.Z < 1 && e2Scr.Z > 0 && e2Scr.Z < 1 &&
                                                    (float)Math.Sqrt((s2Scr.X - e2Scr.X) * (s2Scr.X - e2Scr.X)
                                                    + (s2Scr.Y - e2Scr.Y) * (s2Scr.Y - e2Scr.Y)) < maxDistAllowance)
                                                {
                                                    // An edge point just after one of its own end
                                                    // vertices is removed, and the vertex is kept.
                                                    curRoute.Remove(curPt1);
                                                    vcount0--;
                                                    k--;
                                                }
                                            }
                                        }
                                    }
                                }
                            }                                                       
                            if (curRoute.Count > 1)
                            {
                                // The tidied route is copied into the shared cutPoints field,
                                // which PerformCutSameComponent reads. Edges it returns are added
                                // to the method's result.
                                curRoute = TidyUpCutRoute(curRoute, isCloseLoop);
                                if (curRoute.Count > 1)
                                {
                                    cutPoints = new ArrayList();
                                    foreach (ModelDesigner.CutPoint curPt in curRoute)
                                    {
                                        cutPoints.Add(curPt);
                                    }
                                    ArrayList newAdded = PerformCutSameComponent(true,
                                            true, true, true, isCloseLoop, canClearSelection);
                                    if (newAdded != null)
                                    {
                                        foreach (Edge item in newAdded)
                                        {
                                            newAddedQuadEdges2.Add(item);
                                        }
                                    }
                                }
                            }
                            }
                        }
                    }
                }//end else - division mode
                 //Fourth: End up and display the result
                ClearInitialSplineCutInfo();
                // The pick state and exit cleanup run before the checks below. Those checks only
                // read the CutPoints and the edges already made.
                DoClearingOnExit();
                // beValid says whether the new edges form exactly the route. shouldNotBeValid is
                // set when some segment failed, and no fill of the out lists happens then.
                bool beValid = false;
                bool shouldNotBeValid = false;
                ArrayList actualIndex = new ArrayList();
                ArrayList qEdges0 = null;
                ArrayList vertsIndInEdges0 = null;
                bool isClosed0 = false;
                ArrayList qEdges1 = null;
                ArrayList vertsIndInEdges1 = null;
                bool isClosed1 = false;

                if (initialDrawMesh && isSurfaceCut && !shouldRemoveSomeCuts && newAddedQuadEdges2 != null && newAddedQuadEdges2.Count > 0)
                {
                    for (int i = 0; i < realCutInfos.Count; i++)
                    {
                        if (isSelfCutRoute[i])
                        {
                            if (!isCloseLoop && i == realCutInfos.Count - 1)
                                break;
                            ModelDesigner.CutPoint cutPt0 = cPts[i];
                            ModelDesigner.CutPoint cutPt1 = cPts[(i + 1) % realCutInfos.Count];
                            // actualIndex lists the route's vertices in order: each segment's
                            // head, then its inserted points, and on an open route the final tail.
                            actualIndex.Add(cutPt0.vertex);
                            if (inserVertIndices[i] != null && inserVertIndices[i].Count > 0)
                            {
                                for (int u = 0; u < inserVertIndices[i].Count; u++)
                                {
                                    actualIndex.Add( ((ModelDesigner.CutPoint)inserVertIndices[i][u]).vertex);
                                }
                            }
                            if (!isCloseLoop && i == realCutInfos.Count - 2)
                            {
                                actualIndex.Add(cutPt1.vertex);
                            }
                        }
                        else
                        {
                            // Any segment that produced no cut points rules out filling the out
                            // lists, whatever the edge check finds.
                            shouldNotBeValid = true;
                        }
                    }
                    ArrayList sortedEdges, sortedVerts, sortedClosedFlags;
                    // The new edges are sorted into connected chains with their vertex orders and
                    // closed flags. The route must form exactly one chain.
                    Edge.SortEdgeArrays(newAddedQuadEdges2,
                        out sortedEdges,
                        out sortedVerts,
                        out sortedClosedFlags);
                    if (sortedEdges.Count == 1)
                    {
                        ArrayList edgeList = (ArrayList)sortedEdges[0];
                        ArrayList vertInESList = (ArrayList)sortedVerts[0];
                        bool isCloseLoopTmp = (bool)sortedClosedFlags[0];
                        // The chain's edge count, vertex count and closure must match the expected
                        // route before its order is compared.
                        if (edgeList.Count == vertInESList.Count && vertInESList.Count == actualIndex.Count && isCloseLoopTmp == isCloseLoop)
                        {
                            beValid = true;
                            #region adjust to the same orders
                            {
                                if (isCloseLoopTmp)
                                {
                                    // A closed chain is rotated to start at the route's first
                                    // vertex. Example: chain [C, D, A, B] with first vertex A
                                    // gives start index 2, so the order becomes [A, B, C, D].
                                    int vertStartInd = -1;
                                    for (int sa = 0; sa < vertInESList.Count; sa++)
                                    {
                                        if (vertInESList[sa] == actualIndex[0])
                                        {
                                            vertStartInd = sa;
                                            break;
                                        }
                                    }
                                    if (vertStartInd > -1 && vertStartInd != 0)
                                    {
                                        ArrayList newEdgList = new ArrayList();
                                        ArrayList newVertInEList = new ArrayList();
                                        for (int kk = 0; kk < vertInESList.Count; kk++)
                                        {
                                            int ind = (vertStartInd + kk) % actualIndex.Count;
                                            newEdgList.Add(edgeList[ind]);
                                            newVertInEList.Add(vertInESList[ind]);
                                        }
                                        edgeList = newEdgList;
                                        vertInESList = newVertInEList;
                                    }
                                }
                                else
                                {
                                    // An open chain that does not start at the route's first
                                    // vertex is reversed in full.
                                    if (actualIndex[0] != vertInESList[0])
                                    {
                                        ArrayList newEdgList = new ArrayList();
                                        ArrayList newVertInEList = new ArrayList();
                                        for (int kk = 0; kk < vertInESList.Count; kk++)
                                        {
                                            newEdgList.Add(edgeList[edgeList.Count - 1 - kk]);
                                            newVertInEList.Add(vertInESList[vertInESList.Count - 1 - kk]);
                                        }
                                        edgeList = newEdgList;
                                        vertInESList = newVertInEList;
                                    }
                                }
                                // One mismatch at any position after alignment makes the chain
                                // invalid.
                                for (int kk = 0; kk < actualIndex.Count; kk++)
                                {
                                    if (actualIndex[kk] != vertInESList[kk])
                                    {
                                        beValid = false;
                                        break;
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }
                // Splitting opens the mesh along the new edges. Array space is reserved first: one
                // vertex more than the edge count, and one edge per edge.
                if (canSplit && newAddedQuadEdges2 != null && newAddedQuadEdges2.Count > 0)
                {
                    initialComponentIn.ExpandVertexArray(newAddedQuadEdges2.Count + 1);
                    initialComponentIn.ExpandEdgeArray(newAddedQuadEdges2.Count);
                    // oriVerts gathers the distinct end vertices of the cut edges. These are the
                    // vertices to split later.
                    ArrayList oriVerts = new ArrayList();
                    foreach (Edge ed in newAddedQuadEdges2)
                    {
                        BaseVertex vt1 = ed.GetVertA();
                        BaseVertex vt2 = ed.GetVertB();
                        if (!oriVerts.Contains(vt1))
                            oriVerts.Add(vt1);
                        if (!oriVerts.Contains(vt2))
                            oriVerts.Add(vt2);
                    }

                    if (excludePolys != null)
                    {
                        for (int i = 0; i < initialComponentIn.ar_PolygonModelingAidInfos.Length; i++)
                        {
                            initialComponentIn.ar_PolygonModelingAidInfos[i].OnPositiveSide = false;
                        }
                        foreach (Polygon polygon in excludePolys)
                        {
                            if (polygon.ContainedInComponent())
                                initialComponentIn.ar_PolygonModelingAidInfos[polygon.polyIndexInArray].OnPositiveSide = true;
                        }
                    }

                    {
                        // Repeated edges are removed so each one is split only once. The returned
                        // list is this de-duplicated list.
                        ArrayList arQuadEdges2 = new ArrayList();
                        foreach (Edge ele in newAddedQuadEdges2)
                        {
                            if (!arQuadEdges2.Contains(ele))
                                arQuadEdges2.Add(ele);
                        }
                        newAddedQuadEdges2 = arQuadEdges2;
                    }

                    Boolean free = true;
                    ArrayList ziLiao = new ArrayList();

                    // Each edge that has a polygon on both sides gets a split twin. An edge on a
                    // boundary, or a split that returns null, clears free. That stops the vertex
                    // split and the two-side check below.
                    foreach (Edge edge in newAddedQuadEdges2)
                    {
                        if (!edge.ContainedInComponent())
                        {
                            // A message box is shown for an edge that is not in the component, and
                            // processing of that edge continues.
                            MessageBox.Show("Notcontained");
                        }
                        if (edge.GetPolyA() == null || edge.GetPolyB() == null)
                        {
                            free = false;
                            continue;
                        }
                        Edge newEdge3 = null;
                        newEdge3 = Util.CreateSplitEdge(edge, true, false);
                        ziLiao.Add(newEdge3);
                        if (newEdge3 == null)
                        {
                            free = false;
                        }
                    }
                    // beValid is recomputed here for the two split sides. actualIndex from the
                    // check above is what they are compared against.
                    beValid = false;

                    if (free && initialDrawMesh && isSurfaceCut && !shouldRemoveSomeCuts)
                    {
                        // oriVertsToSplitVerts maps every vertex on either side, new or original,
                        // back to its original. Chains made of split vertices can then be compared
                        // with actualIndex.
                        Hashtable oriVertsToSplitVerts = new Hashtable();
                        ArrayList splitVerts = new ArrayList();
                        foreach (Vertex oriVert in oriVerts)
                        {
                            if (excludePolys != null)
                            {
                                // Before each split, the flags on the vertex's polygons and edges
                                // are cleared and the excluded polygons marked again.
                                // CreateSplitVertex then sees only the current exclusion marks.
                                ArrayList polysShared = oriVert.GetAllPolysFromSmoothGroups();
                                BaseEdge[] edgesShared = oriVert.GetEdgeArray();
                                foreach (Polygon item in polysShared)
                                {
                                    initialComponentIn.ar_PolygonModelingAidInfos[item.polyIndexInArray].OnPositiveSide = false;
                                }
                                foreach (Edge item in edgesShared)
                                {
                                    initialComponentIn.ar_EdgeModelingAidInfos[item.edgeIndexInArray].onPositiveSide = false;
                                }
                                foreach (Polygon polygon in excludePolys)
                                {
                                    if (polygon.ContainedInComponent())
                                        initialComponentIn.ar_PolygonModelingAidInfos[polygon.polyIndexInArray].OnPositiveSide = true;
                                }
                                Vertex vert = Util.CreateSplitVertex(oriVert, null, false, true);
                                if (vert != null)
                                {
                                    // A new vertex and its original both map to the original,
                                    // which covers the side that kept the old vertex.
                                    oriVertsToSplitVerts[vert] = oriVert;
                                    oriVertsToSplitVerts[oriVert] = oriVert;
                                }
                                else
                                {
                                    // When CreateSplitVertex returns null, SplitPivotVertex is
                                    // used, and every vertex it returns maps to the original.
                                    splitVerts.Clear();
                                    Util.SplitPivotVertex(initialComponentIn, oriVert, false, splitVerts);
                                    foreach (Vertex vert2 in splitVerts)
                                    {
                                        oriVertsToSplitVerts[vert2] = oriVert;
                                    }
                                }
                            }
                            else
                            {
                                splitVerts.Clear();
                                Util.SplitPivotVertex(initialComponentIn, oriVert, false, splitVerts);
                                foreach (Vertex vert2 in splitVerts)
                                {
                                    oriVertsToSplitVerts[vert2] = oriVert;
                                }
                            }
                        }

                        // The original edges and their split twins are sorted together. A clean
                        // split gives two chains, one for each side of the cut.
                        ArrayList connectedEdges = new ArrayList();
                        foreach (Edge edge1 in newAddedQuadEdges2)
                        {
                            connectedEdges.Add(edge1);
                        }
                        foreach (Edge edge1 in ziLiao)
                        {
                            connectedEdges.Add(edge1);

                        }
                        ArrayList sortedEdges, sortedVerts, sortedClosedFlags;
                        Edge.SortEdgeArrays(connectedEdges,
                            out sortedEdges,
                            out sortedVerts,
                            out sortedClosedFlags);
                        // Both chains must match the route in counts and closure. Each is then
                        // aligned and checked on its own.
                        if (sortedEdges.Count == 2)
                        {
                            qEdges0 = (ArrayList)sortedEdges[0];
                            vertsIndInEdges0 = (ArrayList)sortedVerts[0];
                            isClosed0 = (bool)sortedClosedFlags[0];
                            qEdges1 = (ArrayList)sortedEdges[1];
                            vertsIndInEdges1 = (ArrayList)sortedVerts[1];
                            isClosed1 = (bool)sortedClosedFlags[1];

                            if (qEdges0.Count == vertsIndInEdges0.Count && vertsIndInEdges0.Count == actualIndex.Count
                                && isClosed0 == isCloseLoop
                            && qEdges1.Count == vertsIndInEdges1.Count && vertsIndInEdges1.Count == actualIndex.Count
                                                && isClosed1 == isCloseLoop)
                            {
                                beValid = true;
                                #region adjust to the same orders
                                for (int kk = 0; kk < 2; kk++)
                                {
                                    ArrayList qEdges, vertsIndInEdges;
                                    bool isCloseLoopTmp;
                                    if (kk == 0)
                                    {
                                        qEdges = qEdges0;
                                        vertsIndInEdges = vertsIndInEdges0;
                                        isCloseLoopTmp = isClosed0;
                                    }
                                    else
                                    {
                                        qEdges = qEdges1;
                                        vertsIndInEdges = vertsIndInEdges1;
                                        isCloseLoopTmp = isClosed1;
                                    }
                                    if (isCloseLoopTmp)
                                    {
                                        // A closed side is rotated so that its vertex mapping to
                                        // the route's first vertex comes first. The lists are
                                        // refilled in place, so qEdges0/1 and vertsIndInEdges0/1
                                        // take the new order.
                                        int vertStartInd = -1;
                                        for (int sa = 0; sa < vertsIndInEdges.Count; sa++)
                                        {
                                            if (oriVertsToSplitVerts[vertsIndInEdges[sa]] == actualIndex[0])
                                            {
                                                vertStartInd = sa;
                                                break;
                                            }
                                        }
                                        if (vertStartInd > -1 && vertStartInd != 0)
                                        {
                                            ArrayList newEdgList = new ArrayList();
                                            ArrayList newVertInEList = new ArrayList();
                                            for (int kk2 = 0; kk2 < vertsIndInEdges.Count; kk2++)
                                            {
                                                int ind = (vertStartInd + kk2) % actualIndex.Count;
                                                newEdgList.Add(qEdges[ind]);
                                                newVertInEList.Add(vertsIndInEdges[ind]);
                                            }
                                            qEdges.Clear();
                                            foreach (Edge item in newEdgList)
                                            {
                                                qEdges.Add(item);
                                            }

                                            vertsIndInEdges.Clear();
                                            foreach (Vertex item in newVertInEList)
                                            {
                                                vertsIndInEdges.Add(item);
                                            }
                                        }
                                        // If the second mapped vertex differs from the route's
                                        // second vertex, the side runs the other way. It is
                                        // reversed with the first entry kept. Example with 4
                                        // entries: [v0, v1, v2, v3] becomes [v0, v3, v2, v1].
                                        if (!((Vertex)oriVertsToSplitVerts[vertsIndInEdges[1]] == actualIndex[1]))
                                        {
                                            ArrayList newEdgList = new ArrayList();
                                            ArrayList newVertInEList = new ArrayList();
                                            newEdgList.Add(qEdges[0]);
                                            newVertInEList.Add(vertsIndInEdges[0]);
                                            for (int kk2 = 0; kk2 < vertsIndInEdges.Count - 1; kk2++)
                                            {
                                                int ind = (actualIndex.Count - 1 - kk2);
                                                newEdgList.Add(qEdges[ind]);
                                                newVertInEList.Add(vertsIndInEdges[ind]);
                                            }
                                            qEdges.Clear();
                                            foreach (Edge item in newEdgList)
                                            {
                                                qEdges.Add(item);
                                            }
                                            vertsIndInEdges.Clear();
                                            foreach (Vertex item in newVertInEList)
                                            {
                                                vertsIndInEdges.Add(item);
                                            }

                                        }
                                    }
                                    else
                                    {
                                        // An open side is reversed in full when its start does not
                                        // map to the route's first vertex.
                                        if (actualIndex[0] != (Vertex)oriVertsToSplitVerts[vertsIndInEdges[0]])
                                        {
                                            ArrayList newEdgList = new ArrayList();
                                            ArrayList newVertInEList = new ArrayList();
                                            for (int kk2 = 0; kk2 < vertsIndInEdges.Count; kk2++)
                                            {
                                                newEdgList.Add(qEdges[qEdges.Count - 1 - kk2]);
                                                newVertInEList.Add(vertsIndInEdges[vertsIndInEdges.Count - 1 - kk2]);
                                            }
                                            // The reversed lists are copied back in place, as in
                                            // the closed-loop branch, so qEdges0 and
                                            // vertsIndInEdges0 take the new order.
                                            qEdges.Clear();
                                            qEdges.AddRange(newEdgList);
                                            vertsIndInEdges.Clear();
                                            vertsIndInEdges.AddRange(newVertInEList);
                                        }
                                    }

                                    {
                                        // Both sides must map vertex by vertex onto actualIndex,
                                        // or nothing is reported.
                                        for (int kk2 = 0; kk2 < actualIndex.Count; kk2++)
                                        {
                                            if (actualIndex[kk2] != (Vertex)oriVertsToSplitVerts[vertsIndInEdges[kk2]])
                                            {
                                                beValid = false;
                                                break;
                                            }
                                        }
                                    }

                                }
                                #endregion
                            }
                        }
                    }//end:  if (free && initialDrawMesh)

                    // Each side's vertices are dealt out per segment: the head goes to the route
                    // list, the inserted points go to a per-segment list (null if there are none),
                    // and an open route adds its final tail.
                    if (beValid && !shouldNotBeValid)
                    {
                        for (int jj = 0; jj < 2; jj++)
                        {
                            ArrayList routeVerts, insertedVerts, sortedVertList;
                            bool isClosedTmp;
                            if (jj == 0)
                            {
                                routeVerts = resultVerts0;
                                insertedVerts = arResultVerts0;
                                sortedVertList = vertsIndInEdges0;
                                isClosedTmp = isClosed0;
                            }
                            else
                            {
                                routeVerts = resultVerts1;
                                insertedVerts = arResultVerts1;
                                sortedVertList = vertsIndInEdges1;
                                isClosedTmp = isClosed1;
                            }
                            // Example, open route with 3 infos and side [a, b, c, d], where
                            // segment 0 has one inserted point: route list [a, c, d], inserted
                            // lists [[b], null].
                            int vertIndex = 0;
                            for (int k = 0; k < realCutInfos.Count; k++)
                            {
                                if (!isClosedTmp && k == realCutInfos.Count - 1)
                                    break;
                                routeVerts.Add(sortedVertList[vertIndex]);
                                vertIndex++;
                                ArrayList midVerts = null;
                                if (inserVertIndices[k] != null && inserVertIndices[k].Count > 0)
                                {
                                    midVerts = new ArrayList();
                                    for (int u = 0; u < inserVertIndices[k].Count; u++)
                                    {
                                        midVerts.Add(sortedVertList[vertIndex]);
                                        vertIndex++;
                                    }
                                }
                                insertedVerts.Add(midVerts);
                                if (!isClosedTmp && k == realCutInfos.Count - 2)
                                {
                                    routeVerts.Add(sortedVertList[vertIndex]);
                                    vertIndex++;
                                }
                            }
                        }
                    }
                    // The splitVertex links set during splitting are cleared on all vertices
                    // before the final mesh update.
                    foreach (Vertex vert in initialComponentIn.ar_Vertexs)
                    {
                        if (vert != null)
                            vert.splitVertex = null;
                    }

                    initialComponentIn.UpdateMesh();
                }//end if (canSplit && newAddedQuadEdges2 != null && newAddedQuadEdges2.Count > 0)
            }
            catch (Exception e)
            {
                // Only the debugging switch shows the exception text. It is rethrown either way.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
                // The failure goes on to the caller, which undoes the half-made cut.
                throw;
            }
            finally
            {
                // These restores run in the finally block, so the allowance and cursor come back
                // even if the cut failed or returned early. initialComponentIn is used with no
                // null check.
                My3DUtil.mouseSelectionAllowanceSet  = savedMouseSelectionAllowanceSetValue;
                ((Control)modelDesigner.mainForm).Cursor = initialCursor;
                // The target component's screen caches and bounding box are rebuilt from the
                // changed mesh after every exit path.
                initialComponentIn.UpdateVertexScreenPositionInfo();
                initialComponentIn.UpdatePolygonScrRect();
                initialComponentIn.UpdateElementVisible();
                initialComponentIn.characterHolder.ComputeProfileData();
                initialComponentIn.characterHolder.RenderBoundingBox(true);
            }

            // The result is the edges along the surface routes (de-duplicated when split), or the
            // edges returned by the division cuts. It is empty when nothing was cut.
            return newAddedQuadEdges2;
        }

    }

    #endregion

}
