/*
 * Supports an edge chamfer on a mesh component. GetBorderVertexInfo walks the ordered ring of
 * edges and polygons around one vertex and sorts it into selected edges, unselected outer edges
 * and polygons, and an inward reference direction. ChamferUnit gathers, for one component, the
 * selected edges, their vertices, and the polygons and edges they touch, plus a snapshot of the
 * component's arrays. When the owning operation uses splines, the ChamferUnit constructor first
 * inserts and welds extra vertices around each vertex with exactly two selected edges, and only
 * then takes the snapshot. The flatten axis that SetFlattenAxis sets is static, so all units share
 * it, and GetFlattenDir_Local reads it back per vertex.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using DevExpress.XtraBars;

using LanlaNor;
using SlimDX;


namespace LanlaNor.AnimationDesign
{
    public partial class ChamferEdgeOp : BaseExtrudeOp
    {
        /// <summary>
        /// Fills the out parameters from the single edge fan around vert: the whole edge ring, the
        /// polygons and edges outside the selection, the selected edges bounding the selection with
        /// the unselected neighbour of each, and refDir, a direction pointing into the polygons. If
        /// the vertex has more than one fan, every output keeps the empty or null value it is given
        /// at the start.
        /// </summary>
        private static void GetBorderVertexInfo(Vertex vert, out ArrayList allEdges, out ArrayList outerPolys, out ArrayList outerEdges, out BaseEdge selectedEdgeA, out BaseEdge selectedEdgeB, out Edge outerAdjEdgeA, out Edge outerAdjEdgeB, out ReferenceVector3 refDir)
        {
            // Every output is set first, so each return path, including the multi-fan case that
            // does nothing, hands back empty lists and nulls rather than unassigned values.
            allEdges = new ArrayList();
            outerPolys = new ArrayList();
            outerEdges = new ArrayList();
            selectedEdgeA = null;
            selectedEdgeB = null;
            refDir = null;
            outerAdjEdgeA = null;
            outerAdjEdgeB = null;

            ArrayList edgeArrayList;
            ArrayList edgePolyArrayList;
            BaseVertex.GetOrderedEdgesAndPolys(vert, out edgeArrayList, out edgePolyArrayList);

            // Only a vertex whose edges form one connected fan is handled. With several fans there
            // is no single ring to walk.
            if (edgeArrayList.Count == 1)
            {
                ArrayList edgeIndices = (ArrayList)edgeArrayList[0];
                ArrayList polyIndices = (ArrayList)edgePolyArrayList[0];
                allEdges = edgeIndices;

                bool isOpenFan = false;
                for (int i = 0; i < edgeIndices.Count; i++)
                {
                    // A negative polygon index, or fewer polygons than edges, means the fan does
                    // not close around the vertex, as on a mesh border.
                    if ((int)polyIndices[i] < 0 || polyIndices.Count < edgeIndices.Count)
                    {
                        isOpenFan = true;
                        break;
                    }
                }

                // In an open fan the first and last edges are not neighbours, so the walk runs
                // straight from index 0 and never wraps.
                if (isOpenFan)
                {
                    // Covers every edge except the last. The last edge is handled as nextEdge when
                    // i reaches Count - 2.
                    for (int i = 0; i < edgeIndices.Count - 1; i++)
                    {
                        BaseEdge prevEdge = null;
                        // At i == 0 no previous edge is taken, because wrapping would pair the two
                        // open ends of the fan.
                        if (i > 0)
                            prevEdge = vert.component.ar_Edges[(int)edgeIndices[(edgeIndices.Count + i - 1) % edgeIndices.Count]];
                        BaseEdge currentEdge = vert.component.ar_Edges[(int)edgeIndices[i]];
                        BaseEdge nextEdge = vert.component.ar_Edges[(int)edgeIndices[(edgeIndices.Count + i + 1) % edgeIndices.Count]];
                        int polyIndex = (int)polyIndices[i];
                        int prevPolyIndex = -1;
                        if (i > 0)
                            prevPolyIndex = (int)polyIndices[(polyIndices.Count + i - 1) % polyIndices.Count];

                        // A selected edge can become selectedEdgeA, which is the first selected
                        // edge met in fan order. Its polygon counts as outer only when the next
                        // edge leaves the selection.
                        if (currentEdge.selected)
                        {
                            if (selectedEdgeA == null)
                            {
                                selectedEdgeA = currentEdge;
                                // refDir is overwritten each time selectedEdgeA or selectedEdgeB
                                // is set, so the last assignment in fan order is the one returned.
                                refDir = new ReferenceVector3(BasePolygon.GetEdgeInwardDir(vert.component.ar_Polys[polyIndex], selectedEdgeA));
                                if (prevEdge != null)
                                    outerAdjEdgeA = (Edge)prevEdge;
                            }
                            if (!nextEdge.selected)
                                outerPolys.Add(vert.component.ar_Polys[polyIndex]);
                        }
                        else
                        {
                            // The first unselected edge that follows a selected one marks the far
                            // end of the selection. The selected edge before it becomes
                            // selectedEdgeB, and the current edge becomes its outer neighbour.
                            if (prevEdge != null && prevEdge.selected && selectedEdgeB == null)
                            {
                                selectedEdgeB = prevEdge;
                                refDir = new ReferenceVector3(BasePolygon.GetEdgeInwardDir(vert.component.ar_Polys[prevPolyIndex], selectedEdgeB));
                                outerAdjEdgeB = (Edge)currentEdge;
                            }
                            outerEdges.Add(currentEdge);
                            outerPolys.Add(vert.component.ar_Polys[polyIndex]);
                        }

                        // On the last iteration nextEdge is the fan's final edge. It is either
                        // added as an outer edge, or, if selected, it becomes selectedEdgeB with
                        // refDir taken from polygon i.
                        if (i == edgeIndices.Count - 2)
                        {
                            if (!nextEdge.selected)
                                outerEdges.Add(nextEdge);
                            else
                            {
                                selectedEdgeB = nextEdge;
                                refDir = new ReferenceVector3(BasePolygon.GetEdgeInwardDir(vert.component.ar_Polys[polyIndex], selectedEdgeB));
                            }
                        }
                    }
                    return;
                }

                // For a closed fan the walk needs a start. The first choice is an edge that ends a
                // run of at least two selected edges. For example, in ring e0..e3 with e0 and e1
                // selected, i = 1 matches, since e0 and e1 are selected and e2 is not.
                int startIndex = -1;
                for (int i = 0; i < edgeIndices.Count; i++)
                {
                    BaseEdge prevEdge = vert.component.ar_Edges[(int)edgeIndices[(edgeIndices.Count + i - 1) % edgeIndices.Count]];
                    BaseEdge currentEdge = vert.component.ar_Edges[(int)edgeIndices[i]];
                    BaseEdge nextEdge = vert.component.ar_Edges[(int)edgeIndices[(edgeIndices.Count + i + 1) % edgeIndices.Count]];
                    if (prevEdge.selected && currentEdge.selected && !nextEdge.selected)
                    {
                        startIndex = i;
                        break;
                    }
                }

                // If no such run exists, the walk starts at the first polygon that has at least
                // one unselected edge. If every polygon is fully selected, startIndex stays -1 and
                // nothing more is filled in.
                if (startIndex < 0)
                {
                    for (int i = 0; i < edgeIndices.Count; i++)
                    {
                        int polyIndex = (int)polyIndices[i];
                        BaseEdge[] polyEdges = BasePolygon.GetEdgeArray(vert.component.ar_Polys[polyIndex]);
                        bool allEdgesSelected = true;
                        foreach (Edge polyEdge in polyEdges)
                        {
                            if (!polyEdge.selected)
                            {
                                allEdgesSelected = false;
                                break;
                            }
                        }
                        if (!allEdgesSelected)
                        {
                            startIndex = i;
                            break;
                        }
                    }
                }

                if (startIndex > -1)
                {
                    BasePolygon polyA = null;
                    BasePolygon polyB = null;
                    // Visits Count - 1 edges going forward from startIndex, wrapping with modulo.
                    // The edge just before the start is never visited as currentEdge.
                    for (int i = 0; i < edgeIndices.Count - 1; i++)
                    {
                        int index = (startIndex + i) % edgeIndices.Count;
                        BaseEdge prevEdge = vert.component.ar_Edges[(int)edgeIndices[(edgeIndices.Count + index - 1) % edgeIndices.Count]];
                        BaseEdge currentEdge = vert.component.ar_Edges[(int)edgeIndices[index]];
                        BaseEdge nextEdge = vert.component.ar_Edges[(int)edgeIndices[(edgeIndices.Count + index + 1) % edgeIndices.Count]];

                        // The start edge is always taken as selectedEdgeA, even when the fallback
                        // start picked an unselected edge. polyA is the polygon one index before
                        // it.
                        if (i == 0)
                        {
                            selectedEdgeA = currentEdge;
                            polyA = vert.component.ar_Polys[(int)polyIndices[(polyIndices.Count + index - 1) % polyIndices.Count]];
                            if (!nextEdge.selected)
                                outerAdjEdgeA = (Edge)nextEdge;
                        }
                        else if (!prevEdge.selected && currentEdge.selected)
                        {
                            // An edge that begins a new selected run after an unselected edge
                            // becomes selectedEdgeB. polyB is the polygon one index after it. A
                            // later run overwrites an earlier one.
                            selectedEdgeB = currentEdge;
                            polyB = vert.component.ar_Polys[(int)polyIndices[(index + 1) % polyIndices.Count]];
                            outerAdjEdgeB = (Edge)prevEdge;
                        }
                        else
                            outerEdges.Add(currentEdge);

                        // Adds the polygons at the first Count - 2 walk positions. For example,
                        // with 4 edges and startIndex 1, polygons 1 and 2 are added. The index
                        // bound keeps a short polygon list from being read past its end.
                        if (i < edgeIndices.Count - 2 && index < polyIndices.Count)
                            outerPolys.Add(vert.component.ar_Polys[(int)polyIndices[index]]);
                    }

                    // refDir is set only when both ends are found. It is the normalized sum of the
                    // two inward directions, so it bisects them. With the e0/e1 example above,
                    // selectedEdgeB is never set and refDir stays null.
                    if (selectedEdgeA != null && selectedEdgeB != null)
                    {
                        Vector3 inwardDirA = BasePolygon.GetEdgeInwardDir(polyA, selectedEdgeA);
                        Vector3 inwardDirB = BasePolygon.GetEdgeInwardDir(polyB, selectedEdgeB);
                        refDir = new ReferenceVector3(My3DUtil.NormalizeVector3(inwardDirA + inwardDirB));
                    }
                }
            }
        }

        static int MaxNumEdgesAllowed = 100000;
        static bool TreatTwoSelectedEdgeOnlyVertexAsLoop = true;
        /// <summary>
        /// Collects cursor movement so that several moves can be applied to the chamfer points in
        /// one call.
        /// </summary>
        class MoveChamferPointsCueInfo
        {
            ChamferEdgeOp chamferEdgeOp;
            int cursorMove;
            public MoveChamferPointsCueInfo(ChamferEdgeOp chamferEdgeOp, int cursorMove)
            {
                this.chamferEdgeOp = chamferEdgeOp;
                this.cursorMove = cursorMove;
            }

            /// <summary>
            /// Moving is skipped while the operation has no chamfer units. The accumulated amount
            /// is left as it is.
            /// </summary>
            public void Apply()
            {
                if (this.chamferEdgeOp.chamferUnits != null && this.chamferEdgeOp.chamferUnits.Count > 0)
                {
                    chamferEdgeOp.MoveChamferPointsFromCueInfo(cursorMove);
                }
            }

            /// <summary>
            /// Amounts add up, so two moves of 3 and -1 are applied as a single move of 2.
            /// </summary>
            public void AddAmount(int cursorMove)
            {
                this.cursorMove += cursorMove;
            }
        }
        class VertexHolder
        {
            public Vertex vert;
            public float angle;
            public VertexHolder(Vertex vert, float angle)
            {
                this.vert = vert;
                this.angle = angle;
            }
        }
        /// <summary>
        /// Sorts VertexHolder items by angle in descending order. Equal angles, and any null item,
        /// compare as 0.
        /// </summary>
        class VertexHolderSortClass : IComparer
        {
            public int Compare(Object left, Object right)
            {
                if (left == null || right == null)
                    return 0;
                VertexHolder lhs = (VertexHolder)left;
                VertexHolder rhs = (VertexHolder)right;

                if (lhs != null && rhs != null)
                {
                    if (lhs.angle == rhs.angle)
                        return 0;
                    else if (lhs.angle > rhs.angle)
                        return -1;
                    else
                        return 1; // lhs < rhs
                }
                return 0;
            }

        }

        partial class ChamferUnit
        {
            /// <summary>
            /// This field is static, so every ChamferUnit shares the one axis that SetFlattenAxis
            /// last set.
            /// </summary>
            public static ReferenceVector3 refVVertical;
            public static bool isBooleanStyle = false;
            ChamferEdgeOp chamferEdgeOp;
            public Component component;
            public bool constructed;
            public bool constructedFromHilghlightedEdge;
            bool smoothingSorted;
            public bool subdivided;
            bool edgeInsertVertsAddedToUpdateVerts;
            public bool hasSelectedNegativeEdge;
            public bool hasSelectedPositiveEdge;
            /// <summary>
            /// Together with originalPolys and originalEdges, holds the component's array contents
            /// as they were at the end of construction.
            /// </summary>
            BaseVertex[] originalVerts;
            BasePolygon[] originalPolys;
            BaseEdge[] originalEdges;
            bool hasSharpEdges;
            /// <summary>
            /// Receives every edge assigned through the Edges setter. Assigning again appends and
            /// does not clear the list.
            /// </summary>
            public ArrayList edgesSplitFromOrigianlChamferEdge = new ArrayList();
            private ArrayList triConnectVerts = new ArrayList();

            public ArrayList edgesInHold;
            public ArrayList edges;
            public ArrayList chamferLoopEdges = new ArrayList();

            public ArrayList internalLoopEdges = new ArrayList();
            public ArrayList cornerCutEdges = new ArrayList();
            public ArrayList interConnectCenterEdges = new ArrayList();
            public ArrayList interConnectOuterEdges = new ArrayList();

            private ArrayList vertices = new ArrayList();
            private ArrayList vertices_WithMoreThanTwoSelectedEdges = new ArrayList();
            private ArrayList chamferOutVertices = new ArrayList();

            private ArrayList updateVertices = new ArrayList();
            private bool updateVerticesRefreshed;

            private ArrayList polys = new ArrayList();
            private ArrayList polysToOptimize = new ArrayList();
            private ArrayList affectedEdges = new ArrayList();
            private ArrayList createdVertices = new ArrayList();

            public float maxMoveLength = 0f;
            public float aveBorderEdge = 0f;

            private ArrayList edgesToHardenInExtrudeStyle = new ArrayList();

            private ArrayList insertedVerticesInfo = new ArrayList();
            private ArrayList insertedVertexOriginalPositions = new ArrayList();
            private ArrayList insertedVertexMoveDirs = new ArrayList();

            private ArrayList insertedVertexMoveDirWeightVerts = new ArrayList();
            private ArrayList insertedVertexMoveDirWeightEdges1 = new ArrayList();
            private ArrayList insertedVertexMoveDirWeightEdges2 = new ArrayList();
            private ArrayList insertedVertexMoveDirWeightIsFullClosedEdgeSelections = new ArrayList();
            private ArrayList insertedVertexMoveMaxs = new ArrayList();

            private ArrayList chamferPoints = new ArrayList();

            private ArrayList extraInsertedVerticesInfo = new ArrayList();
            private ArrayList extraInsertedVertDirSourceVertexAs = new ArrayList();
            private ArrayList extraInsertedVertDirSourceVertexBs = new ArrayList();
            private ArrayList extraInsertedVertexPosRefVertsA = new ArrayList();
            private ArrayList extraInsertedVertexPosRefVertsB = new ArrayList();

            public bool modifiedOnConstruct;

            private ArrayList cleanUpConnectInfos = new ArrayList();

            public bool stop = false;

            Hashtable vertexChamferInfoTable = new Hashtable();
            Hashtable edgeChamferInfoTable = new Hashtable();

            Hashtable polyReplacementPolysTable = new Hashtable();

            Hashtable polySourcePolyTable = new Hashtable();
            Hashtable polySourcePolyIndexTable = new Hashtable();

            Hashtable vertexChamferPointTable = new Hashtable();

            Hashtable edge_edgeVertexInsert_table = new Hashtable();
            Hashtable edge_divideVerts_table = new Hashtable();

            Hashtable vertex_vertexSmoothInfo_table = new Hashtable();

            public Hashtable edge_weight_table = new Hashtable();
            public Hashtable vertex_weight_table = new Hashtable();

            ArrayList vertexUVMoveInfos = new ArrayList();

            ArrayList vertexUVInsertInfoHolders = new ArrayList();
            ArrayList vertexOriginalPositions_NotUsed = new ArrayList();

            /// <summary>
            /// verts_WeldedA and verts_WeldedB are filled in step by SortVertexEdgeForSplineShape,
            /// so the same index pairs a welded vertex with the vertex it was built around.
            /// </summary>
            private ArrayList verts_WeldedA = new ArrayList();
            private ArrayList verts_WeldedB = new ArrayList();
            private ArrayList verts_WeldedC = new ArrayList();

            /// <summary>
            /// Keyed by each welded vertex that SortVertexEdgeForSplineShape produces.
            /// </summary>
            public Hashtable tb_VertWeld_VerteWeldTarget = new Hashtable();
            public Hashtable VerteWeldTarget_tb_VertWeld = new Hashtable();

            public bool canDoRearrangeVertexEdges = true;

            private ArrayList bridgeVertsA = new ArrayList();
            private ArrayList bridgeVertsB = new ArrayList();
            private ArrayList adjEdgePairs = new ArrayList();

            Hashtable edge_edgeInsertVertexInfo_table = new Hashtable();
            ArrayList edgeInsertVertexInfos = new ArrayList();

            ArrayList edgeInsertVerts = new ArrayList();
            /// <summary>
            /// A value of -1 is the initial value of both segment counts, before any is set.
            /// </summary>
            private int roundSegments = -1;
            private int flatSegments = -1;
            private int wVertIndex = 0;

            public ArrayList vertsToUpdateSymmetrically = new ArrayList();
            int smoothOffsetSegments;
            private BaseVertex[] ar_Vertexs;

            bool isTesting = false;

            private void ShowInfo(String str)
            {
            }

            /// <summary>
            /// Stores the axis mode and the matching reference direction in static state. Case 4
            /// stores the x axis only so that refVVertical is non-null, because GetFlattenDir_Local
            /// returns null whenever refVVertical is null and computes the vertex normal itself.
            /// The literal cases 0 to 4 must match the SettingsSet constants that
            /// GetFlattenDir_Local compares against.
            /// </summary>
            public static void SetFlattenAxis(ModelDesigner modelDesigner, int flattenAxis)
            {
                FlattenAxis = flattenAxis;
                switch (flattenAxis)
                {

                    case 0: // FlattenAxis_x
                        refVVertical = new ReferenceVector3(new Vector3(1f, 0f, 0f)); // xAxisLocal
                        break;
                    case 1: // FlattenAxis_y
                        refVVertical = new ReferenceVector3(new Vector3(0f, 1f, 0f)); // yAxisLocal
                        break;
                    case 2: // FlattenAxis_z
                        refVVertical = new ReferenceVector3(new Vector3(0f, 0f, 1f)); //zAxisLocal
                        break;
                    case 3: // FlattenAxis_Camera
                        // The camera mode uses the view direction from eye to look-at point, as
                        // captured at this moment. It is not updated when the camera later moves.
                        refVVertical = new ReferenceVector3(My3DUtil.NormalizeVector3(modelDesigner.graphicWindow.selectedPresentTarget.vEyeLookAtPt - modelDesigner.graphicWindow.selectedPresentTarget.vEyePt));
                        break;
                    case 4: // FlattenAxis_VertNormal
                        refVVertical = new ReferenceVector3(new Vector3(1f, 0f, 0f)); // xAxisLocal
                        break;
                    default:
                        // Any other value turns flattening off, since GetFlattenDir_Local then
                        // returns null.
                        refVVertical = null;
                        break;
                }
            }

            /// <summary>
            /// Returns the flatten direction in the component's local space, or null when
            /// flattening is off or the mode is unknown. For the x, y and z modes the shared static
            /// instance itself is returned, not a new object.
            /// </summary>
            public static ReferenceVector3 GetFlattenDir_Local(BaseComponent component, Vertex vert)
            {
                if (refVVertical != null)
                {
                    if (FlattenAxis == SettingsSet.FlattenAxis_x || FlattenAxis == SettingsSet.FlattenAxis_y || FlattenAxis == SettingsSet.FlattenAxis_z)
                    {
                        return refVVertical;
                    }
                    else if (FlattenAxis == SettingsSet.FlattenAxis_Camera)
                    {
                        // TransformNormal with the inverse combined frame matrix rotates the view
                        // direction into the component's space and ignores translation. The result
                        // is normalized again because the matrix may scale it.
                        return new ReferenceVector3(My3DUtil.NormalizeVector3(Vector3.TransformNormal(refVVertical.v, Matrix.Invert(component.frame.CombinedTransformationMatrix))));
                    }
                    else if (FlattenAxis == SettingsSet.FlattenAxis_VertNormal)
                    {
                        // This mode ignores the stored axis and uses the vertex's own average
                        // normal.
                        return new ReferenceVector3(BaseVertex.GetAverageNormal(vert, false));
                    }
                }
                return null;
            }

            public ArrayList Edges
            {
                get
                {
                    return edges;
                }
                // The component must be set before this setter runs, because it scans component
                // arrays. The flags that are reset here stay raised afterwards, and vertices,
                // polys and affectedEdges are appended to without being cleared first.
                set
                {
                    edges = value;

                    foreach (Edge edge in edges)
                    {
                        edgesSplitFromOrigianlChamferEdge.Add(edge); 
                    }

                    // generalFlag serves as a visited mark, so each shared endpoint is added to
                    // vertices only once.
                    foreach (Vertex vert in component.ar_Vertexs)
                    {
                        if (vert != null)
                            vert.generalFlag = false;
                    }
                    foreach (Edge edge in edges)
                    {
                        if (!BaseEdge.GetVertA(edge).generalFlag)
                        {
                            vertices.Add(BaseEdge.GetVertA(edge));
                            BaseEdge.GetVertA(edge).generalFlag = true;
                        }
                        if (!BaseEdge.GetVertB(edge).generalFlag)
                        {
                            vertices.Add(BaseEdge.GetVertB(edge));
                            BaseEdge.GetVertB(edge).generalFlag = true;
                        }
                        if (BaseEdge.IsHardEdge(edge))
                            hasSharpEdges = true;
                    }
                    // Polygon and edge flags are cleared separately, because the loop below uses
                    // them to remove duplicates from polys and affectedEdges.
                    foreach (Polygon poly in component.ar_Polys)
                    {
                        if (poly != null)
                            poly.generalFlag = false;
                    }
                    foreach (Edge edge in component.ar_Edges)
                    {
                        if (edge != null)
                            edge.generalFlag = false;
                    }
                    // For each chamfer vertex, collects its polygons across smooth groups and its
                    // incident edges, each only once. A vertex with more than two selected edges
                    // is also recorded in vertices_WithMoreThanTwoSelectedEdges.
                    foreach (Vertex v in vertices)
                    {
                        foreach (Polygon poly in BaseVertex.GetAllPolysFromSmoothGroups(v))
                        {
                            if (!poly.generalFlag)
                            {
                                polys.Add(poly);
                                poly.generalFlag = true;
                            }
                        }
                        int numSelectedEdges = 0;
                        foreach (Edge edge in BaseVertex.GetEdgeArray(v))
                        {
                            if (edge.selected == true)
                                numSelectedEdges++;
                            if (!edge.generalFlag)
                            {
                                edge.generalFlag = true;
                                affectedEdges.Add(edge);
                            }
                        }
                        if (numSelectedEdges > 2)
                            vertices_WithMoreThanTwoSelectedEdges.Add(v);
                    }
                }
            }

            /// <summary>
            /// The order matters. The spline pass may insert and weld geometry, and the arrays are
            /// snapshotted afterwards, so originalVerts and the other arrays already include that
            /// geometry.
            /// </summary>
            public ChamferUnit(ChamferEdgeOp chamferEdgeOp, Component component)
            {
                this.chamferEdgeOp = chamferEdgeOp;
                this.component = component;

                SortVertexEdgeForSplineShape();

                this.component.EnableVertexRefPosition();
                PopulateOriginalSubobjects();
            }

            /// <summary>
            /// The copy is shallow. The arrays are new, but they hold the same vertex, edge and
            /// polygon objects, and null slots are kept as null.
            /// </summary>
            private void PopulateOriginalSubobjects()
            {
                originalVerts = new BaseVertex[component.ar_Vertexs.Length];
                for (int i = 0; i < component.ar_Vertexs.Length; i++)
                {
                    originalVerts[i] = component.ar_Vertexs[i];
                }
                originalEdges = new BaseEdge[component.ar_Edges.Length];
                for (int i = 0; i < component.ar_Edges.Length; i++)
                {
                    originalEdges[i] = component.ar_Edges[i];
                }
                originalPolys = new BasePolygon[component.ar_Polys.Length];
                for (int i = 0; i < component.ar_Polys.Length; i++)
                {
                    originalPolys[i] = component.ar_Polys[i];
                }
            }

            /// <summary>
            /// Only runs when the operation uses splines. At each vertex with exactly two selected
            /// edges in a single fan, it splits the unselected edges into those met before the
            /// second selected edge and those met after it. For each side with two or more edges,
            /// it inserts a vertex on every edge and welds those new vertices into one.
            /// </summary>
            public void SortVertexEdgeForSplineShape()
            {
                if (!chamferEdgeOp.useSpline)
                    return;

                ArrayList[] preSelectedEdgesArrayInfos = new ArrayList[component.ar_Vertexs.Length];
                ArrayList[] postSelectedEdgesArrayInfos = new ArrayList[component.ar_Vertexs.Length];

                // A copy is iterated, so the vertices created by the insertions below are never
                // revisited. Its indices also stay aligned with the two info arrays.
                BaseVertex[] vertsToSort = new BaseVertex[component.ar_Vertexs.Length];
                component.ar_Vertexs.CopyTo(vertsToSort, 0);

                for (int j = 0; j < vertsToSort.Length; j++)
                {
                    Vertex vert = (Vertex)vertsToSort[j];
                    if (vert != null)
                    {
                        ArrayList edgeArrayList;
                        ArrayList edgePolyArrayList;

                        BaseEdge[] ar_Edges = BaseVertex.GetEdgeArray(vert);

                        BaseEdge firstFoundEdge = null;
                        BaseEdge secondFoundEdge = null;

                        foreach (Edge edge in ar_Edges)
                        {
                            if (edge.selected)
                            {
                                if (firstFoundEdge == null)
                                    firstFoundEdge = edge;
                                else if (secondFoundEdge == null)
                                    secondFoundEdge = edge;
                                else
                                {
                                    // A third selected edge disqualifies the vertex, so only
                                    // vertices with exactly two selected edges get side lists.
                                    firstFoundEdge = null;
                                    secondFoundEdge = null;
                                    break;
                                }
                            }
                        }
                        
                        if(firstFoundEdge != null && secondFoundEdge != null)
                        {
                            BaseVertex.GetOrderedEdgesAndPolys(vert, out edgeArrayList, out edgePolyArrayList);

                            if (edgeArrayList.Count == 1)
                            {
                                ArrayList thatEdgeArrayList = (ArrayList)edgeArrayList[0];
                                ArrayList tmpAllEdges = new ArrayList();
                                foreach (int index in thatEdgeArrayList)
                                {
                                    tmpAllEdges.Add(component.ar_Edges[index]);
                                }

                                int firstSelectedEdgeIndex = -1;

                                for (int i = 0; i < tmpAllEdges.Count; i++)
                                {
                                    if (((Edge)tmpAllEdges[i]).selected)
                                    {
                                        firstSelectedEdgeIndex = i;
                                        break;
                                    }
                                }

                                ArrayList preSelectedEdgesArray = new ArrayList();
                                ArrayList postSelectedEdgesArray = new ArrayList();
                                ArrayList edgesArrayToWorkOn = preSelectedEdgesArray;
                                // Starts just after the first selected edge and goes round the
                                // ring. For example, with ring [a, S1, b, c, S2, d], b and c go to
                                // pre, S2 switches the target list, and d and a go to post.
                                for (int i = 1; i < tmpAllEdges.Count; i++)
                                {
                                    Edge tmpEdge = (Edge)tmpAllEdges[(tmpAllEdges.Count + i + firstSelectedEdgeIndex) % tmpAllEdges.Count];
                                    if (tmpEdge.selected)
                                        edgesArrayToWorkOn = postSelectedEdgesArray;
                                    else
                                        edgesArrayToWorkOn.Add(tmpEdge);
                                }

                                preSelectedEdgesArrayInfos[j] = preSelectedEdgesArray;
                                postSelectedEdgesArrayInfos[j] = postSelectedEdgesArray;
                            }
                        }
                    }
                }

                int numEdcgesToBeInserted = 0;
                
                int numMoreVertsToBeCreated = 0;
                int numMorePolysTobeCreated = 0;

                // Sizes the allocation before any insertion. For a side of n edges it counts n
                // edges, 3n vertices and 3n polygons, and the allocation doubles each total. A
                // side of 2 edges therefore reserves 4 edges, 12 vertices and 12 polygons.
                for (int j = 0; j < vertsToSort.Length; j++)
                {
                    if ((Vertex)vertsToSort[j] != null)
                    {
                        ArrayList tmpPreSelectedEdgesArray = preSelectedEdgesArrayInfos[j];
                        ArrayList tmpPostSelectedEdgesArray = postSelectedEdgesArrayInfos[j];

                        if (tmpPreSelectedEdgesArray != null)
                        {
                            for (int u = 0; u < 2; u++)
                            {
                                ArrayList tmpArray = u == 0 ? tmpPreSelectedEdgesArray : tmpPostSelectedEdgesArray;
                                if (tmpArray.Count > 1)
                                {
                                    numEdcgesToBeInserted += tmpArray.Count;
                                    numMoreVertsToBeCreated += (tmpArray.Count + (tmpArray.Count) * 2);
                                    numMorePolysTobeCreated += (tmpArray.Count + (2 * tmpArray.Count));
                                }
                            }
                        }
                    }
                }

                component.AllocateNewGeometryInMemory(2 * numEdcgesToBeInserted, 2 * numMoreVertsToBeCreated, 2 * numMorePolysTobeCreated);

                for (int j = 0; j < vertsToSort.Length; j++)
                {
                    Vertex vert = (Vertex)vertsToSort[j];
                    if (vert != null)
                    {
                        ArrayList tmpPreSelectedEdgesArray = preSelectedEdgesArrayInfos[j];
                        ArrayList tmpPostSelectedEdgesArray = postSelectedEdgesArrayInfos[j];

                        if (tmpPreSelectedEdgesArray != null)
                        {
                            for (int u = 0; u < 2; u++)
                            {
                                ArrayList tmpArray = u == 0 ? tmpPreSelectedEdgesArray : tmpPostSelectedEdgesArray;
                                if (tmpArray.Count > 1)
                                {
                                    ArrayList verticesToWeld = new ArrayList();

                                    foreach (Edge tmpEdge in tmpArray)
                                    {
                                        Vertex tmpVertA = (Vertex)BaseEdge.GetVertA(tmpEdge);
                                        Vertex tmpVertB = (Vertex)BaseEdge.GetVertB(tmpEdge);

                                        float newWeight;

                                        // When both endpoints have weight 1, the insert weight is
                                        // 0.5. Otherwise it is 1 when vert is the edge's A end and
                                        // 0 otherwise.
                                        if (tmpVertA.weight == 1f && tmpVertB.weight == 1f)
                                            newWeight = 0.5f;
                                        else
                                        {
                                            newWeight = 0f;
                                            if (BaseEdge.GetVertA(tmpEdge) == vert)
                                                newWeight = 1f;
                                        }

                                        Vertex newVert;
                                        Util.InsertOneVertexOnAnEdge(component, tmpEdge, newWeight, false, out newVert);
                                        verticesToWeld.Add(newVert);
                                    }

                                    Vertex finalVert = (Vertex)verticesToWeld[0];

                                    // Welds every new vertex into finalVert. If the first weld
                                    // routine reports failure, the second is tried.
                                    for (int k = 1; k < verticesToWeld.Count; k++)
                                    {
                                        Vertex currentVert = (Vertex)verticesToWeld[k];
                                        bool changeWeight = true;
                                        bool onlyMergeSelectedEdges = false;

                                        if (!ModelUtil.Weld2Vertices(currentVert, finalVert, changeWeight, false, false, true, onlyMergeSelectedEdges, null))
                                            Util.Weld2Vertices(currentVert, finalVert, changeWeight, false, false, true, onlyMergeSelectedEdges, null);

                                        // If finalVert was the vertex removed by the weld, the
                                        // surviving currentVert becomes the target for the rest of
                                        // the welds.
                                        if (!BaseVertex.ContainedInComponent(finalVert))
                                            finalVert = currentVert;
                                    }

                                    verts_WeldedA.Add(finalVert);
                                    verts_WeldedB.Add(vert);
                                    tb_VertWeld_VerteWeldTarget[finalVert] = new ChamferEdgeOp.ChamferUnit.VerteWeldTarget();
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Resets only these tables and lists and maxMoveLength. The vertex, polygon and edge
            /// lists built by the Edges setter, and the original snapshots, keep their contents.
            /// </summary>
            private void ClearContents()
            {
                edge_weight_table.Clear();
                vertexChamferInfoTable.Clear();

                interConnectCenterEdges.Clear();
                chamferPoints.Clear();
                maxMoveLength = 0f;
                edge_edgeVertexInsert_table.Clear();
                vertex_weight_table.Clear();
            }
        }
    }
}
