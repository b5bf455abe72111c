using SlimDX;
using LanlaNor;
using System;
using System.Collections;
using System.Windows.Forms;
#if XATLAS_ON
#endif

#if FFD_ON
#endif
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StreamLineEngine
        {
            private Edge DetectEdgeByEmbree(float xIn, float yIn, out Vector3 snapPt)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                    AbstractGraphicWindow.mainForm.Text = "C" + DateTime.Now.Millisecond.ToString() + ", " + hitCount.ToString();
                hitCount = 0;
                snapPt = Vector3.Zero;

                /*
                 * For edge (or spline) detection, we need to lay a grid of rays
                 * since the rays are too narrow to intersect with edge or spline (2d) objects
                 * in normal cases.
                 * 
                 * The mouseSelectionAllowance and epsilon variables implemented in the regular
                 * DetectItem for edge and spline also become constant here.
                */
                try
                {

                #region Reset tested status
                {
                    foreach (object obj in modelDesigner.meshSplineCharacters)
                    {
                        CharacterHolder ch = (CharacterHolder)obj;
                        foreach (Component comp in ch.components)
                        {
                            for (int j = 0; j < comp.ar_Edges.Length; j++)
                            {
                                comp.ar_Edges[j].generalFlag = false;
                                comp.ar_Edges[j].generalFlag1 = false;
                            }
                        }
                    }
                }
                #endregion

            int c = Math.Max(1, (int)mouseSelectionAllowance);
                if (embreeHits_Edge == null || embreeHits_Edge.GetLength(0) != 2 * c)
                {
                    embreeHits_Edge = new EmbreeHit[2 * c, 2 * c];
                }

                float x = xIn;
                float y = yIn;

                #region Matrix set up by the object type

                int xRes = 0;
                int yRes = 0;

                xRes = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width;
                yRes = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height;

                #endregion
                Vector3 vec = Vector3.Zero;
                Vector3 dir = Vector3.Zero;

                Matrix mvp = modelDesigner.graphicWindow.selectedPresentTarget.matView * modelDesigner.graphicWindow.selectedPresentTarget.matProj;



                #region Embree code for lines and splines
                    float snapDistLimit = c;

                    int lengthOfOneSide = embreeHits_Edge.GetLength(0);

                for (int i = 0; i < lengthOfOneSide; i++)
                {
                    x = xIn - lengthOfOneSide / 2 + i;
                    for (int j = 0; j < lengthOfOneSide; j++)
                    {

                        y = yIn - lengthOfOneSide / 2 + j;
                        {
                            //Scan out the ray for hit, but no occlusion calculation
                            modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out vec, out dir);
                            dir = My3DUtil.NormalizeVector3(dir);

                            object hitObj;
                            int primitive;
                            float hitX, hitY, hitZ;
                    EmbreeSample.Renderer.Trace_Loop_Edge(EmbreeSample.Renderer.scene_Static_Edge_Poly, vec.X, vec.Y, vec.Z,
                        dir.X, dir.Y, dir.Z, mvp, xRes, yRes, xIn, yIn, c, out hitObj, out primitive, out hitX, out hitY, out hitZ);
                            embreeHits_Edge[i, j].hitObj = hitObj;
                            embreeHits_Edge[i, j].primitive = primitive;
                            embreeHits_Edge[i, j].hitPt = new Vector3(hitX, hitY, hitZ);
                }
                    }
                }

                Edge foundEdge = null;
                float closestDist = float.MaxValue;
                Vector3 returnPoint = Vector3.Zero;
                for (int i = 0; i < lengthOfOneSide; i++)
                {
                    for (int j = 0; j < lengthOfOneSide; j++)//finding vertex, polygon, or edge hit by distance in X-Y space
                    {
                        int z = embreeHits_Edge[i, j].primitive;
                        if (embreeHits_Edge[i, j].hitObj != null && z > -1)
                        {
                            Component collMesh = (Component)embreeHits_Edge[i, j].hitObj;
                            int e = z / 12;
                            if (e > -1 && e < collMesh.ar_Edges.Length)
                            {
                                if (!((Edge)collMesh.ar_Edges[e]).generalFlag1)
                                {
                                    ((Edge)collMesh.ar_Edges[e]).generalFlag1 = true;
                                    Edge e7 = (Edge)collMesh.ar_Edges[e];
                                    if (e7 != foundEdge)
                                    {
                                        if (BaseEdge.IsHidden(e7) == false)
                                        {
                                            #region algorithm proper
                                            collMesh.IsCursorOverEdge(xIn, yIn, e7, float.NaN, false);

                                            Vector3 vertA = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertA(e7));
                                            Vector3 vertB = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertB(e7));
                                            Vector3 snapPoint = vertA + collMesh.ar_EdgeScrPresentInfos[e7.edgeIndexInArray].rayIntersectPos * (vertB - vertA);

                                            Vector3 snapPointV = Vector3.TransformCoordinate(snapPoint, mvp);
                                            float x2 = (snapPointV.X + 1) * xRes / 2;
                                            float y2 = (-snapPointV.Y + 1) * yRes / 2;
                                            if (float.IsInfinity(x2) || float.IsNaN(x2) || x2 > 1000000 || x2 < -1000000)
                                            {
                                                x2 = -1000;
                                                snapPointV.Z = -1000;
                                            }
                                            if (float.IsInfinity(y2) || float.IsNaN(y2) || y2 > 1000000 || y2 < -1000000)
                                            {
                                                y2 = -1000;
                                                snapPointV.Z = -1000;
                                            }
                                            if (float.IsInfinity(snapPointV.Z) || float.IsNaN(snapPointV.Z))
                                            {
                                                snapPointV.Z = -1000;
                                            }

                                            if (snapPointV.Z > 0 && snapPointV.Z < 1 && Math.Abs(x2 - xIn - 0.1f) < snapDistLimit && Math.Abs(y2 - yIn - 0.1f) < snapDistLimit)
                                            {
                                                {
                                                    {
                                                        Vector2 distV = new Vector2(x2 - xIn, y2 - yIn);
                                                        float distFromRay = distV.Length();

                                                        if (closestDist > distFromRay)
                                                        {
                                                            closestDist = distFromRay;
                                                                foundEdge = e7;
                                                                returnPoint = snapPoint;
                                                        }
                                                    }
                                                }
                                            }
                                            #endregion
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (foundEdge != null)
                {
                    snapPt = returnPoint;
                    return foundEdge;
                }
                #endregion
            }
                catch (Exception err)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                        MessageBox.Show(err.ToString());
                    AbstractGraphicWindow.UseEmbree = false;
                }
                return null;
            }

            public Polygon DetectPolygonByEmbree(float x, float y, out Vector3 snapPt)
            {
                snapPt = Vector3.Zero;
                Vector3 vec = Vector3.Zero;
                Vector3 dir = Vector3.Zero;
                try
                {
                    modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out vec, out dir);
                    dir = My3DUtil.NormalizeVector3(dir);
                    object hitObject;
                    int primitive;
                    int geomId;
                    int triIndex;

                    EmbreeSample.Renderer.Trace(EmbreeSample.Renderer.scene_Static, vec.X, vec.Y, vec.Z,
                    dir.X, dir.Y, dir.Z, out hitObject, out primitive, out geomId, out triIndex, out float u, out float v, out float depth);

                    Vector3 uvd = new Vector3(u, v, depth);
                    snapPt = uvd;

                    if (hitObject != null && primitive > -1 && geomId > -1)
                    {
                        Component hit = (Component)hitObject;
                        if (primitive < hit.ar_Polys.Length && triIndex < hit.ar_PolyVertexInfos[primitive].numVertexs_XXX - 2)
                        {
                            if (((Polygon)hit.ar_Polys[primitive]).hidden || ((Polygon)hit.ar_Polys[primitive]).isolatedHidden)
                                return null;

                            if (modelDesigner.IgnoreWiredPolygonOnSelection_Used == true)
                            {
                                try
                                {
                                    object obj = hit.ar_Polys[primitive];
                                    if (obj != null)
                                    {
                                        if ((obj is Polygon || obj is InstancePolygon))
                                        {
                                            CharacterHolder chrt;
                                            if (obj is Polygon)
                                            {
                                                chrt = ((Polygon)obj).component.characterHolder;
                                            }
                                            else
                                            {
                                                chrt = ((InstancePolygon)obj).polygon.component.characterHolder;
                                            }
                                            //check if mesh is transparent
                                            Character charObj;
                                            CharacterHolder ch;
                                            if (chrt.isInstance == true)
                                            {
                                                charObj = chrt.instanceSourceCharacterHolder.CharacterObject;
                                                ch = chrt.instanceSourceCharacterHolder;
                                            }
                                            else
                                            {
                                                charObj = chrt.CharacterObject;
                                                ch = chrt;
                                            }
                                            if (charObj.drawInTransparent == true && modelDesigner.IgnoreTransparentPolygonOnSelection == true)
                                                return null;
                                            if (charObj.drawInWireFrame == true)
                                                return null;
                                            if ((modelDesigner.graphicWindow.selectedPresentTarget.showMeshSelected == false) && (ch.Selected == true))
                                                return null;
                                            if ((modelDesigner.graphicWindow.selectedPresentTarget.showMeshUnselected == false) && (ch.Selected == false))
                                                return null;
                                        }
                                    }
                                }
                                catch { }
                            }

                            int primitiveLocal = triIndex;
                            bool asTri = false;
                            bool directMath = false;
                            ArrayList planeListIn = null;
                            bool[] planeVerticesExcludedIn = null;
                            Util.GetPolygonRayIntersectInfo_NotScreenRay(hit, primitive, primitiveLocal, asTri, vec, dir, directMath, planeListIn, planeVerticesExcludedIn,
                                out int vertexIndex, out int faceIndex, out int faceEdgeIndex, out int edgeIndex, out int polyVertexIndex, out float rayIntersetPointTxW, out float rayIntersetPointTxU, out float rayIntersetPointTxV,
                                out Vector3 rayIntersetPoint, out Polygon polyOut);

                            hit.ar_PolygonScrPresentInfos[primitive].rayIntersetFaceIndex = faceIndex;
                            hit.ar_PolygonScrPresentInfos[primitive].rayIntersetFaceEdgeIndex = faceEdgeIndex;
                            hit.ar_PolygonScrPresentInfos[primitive].rayIntersetPointTxU = rayIntersetPointTxU;
                            hit.ar_PolygonScrPresentInfos[primitive].rayIntersetPointTxV = rayIntersetPointTxV;
                            hit.ar_PolygonScrPresentInfos[primitive].rayIntersetPoint = Vector3.TransformCoordinate(uvd, Matrix.Invert(hit.frame.CombinedTransformationMatrix));

                            return (Polygon)hit.ar_Polys[primitive];
                        }
                    }
                }
                catch (Exception err)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                        MessageBox.Show(err.ToString());
                    AbstractGraphicWindow.UseEmbree = false;
                }
                return null;
            }
            #region The original SetContextItem that sets highlighted obj
            public void SetContextItem(float x, float y)
            {
                SetContextItem(x, y, false);
            }
            public void SetContextItem(float x, float y, bool ignoreGizmoHighlightedStatus)
            {
                SetContextItem(x, y, ignoreGizmoHighlightedStatus, false);
            }

            public void SetContextItem(float x, float y, bool ignoreGizmoHighlightedStatus, bool isFineDetection)
            {
                SetContextItem(x, y, ignoreGizmoHighlightedStatus, isFineDetection, -1, false);
            }

            public void SetContextItem(float x, float y, bool ignoreGizmoHighlightedStatus, bool isFineDetection, int itemTypeIn, bool canUseEmbree)
            {
                if (refContextItemStickyPoint != null)
                {
                    if (Math.Abs(x - refContextItemStickyPoint.X) < stickyThreshold && Math.Abs(y - refContextItemStickyPoint.Y) < stickyThreshold)
                    {
                        return;
                    }
                    else
                    {
                        refContextItemStickyPoint = null;
                    }
                }

                if (modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.mouseLeft == true ||
                    modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.isMouseAcitveOnDifferentControl == true)
                {
                    return;
                }
                if (modelDesigner.mainForm.mnuSubobjectHighlightEnabled.Checked == false && IsDrawMeshToolActivated == false)
                {
                    ClearHighlightedItems();
                    return;
                }

                if (IsDrawMeshToolActivated && strln_DrawRetopo.HasTransformSplineCreated == true)
                {
                    ClearHighlightedItems();
                    return;
                }

                var tool = activatedStrlTool;
                if (tool != null)
                {
                    if (tool.StreamLineEngineContexItemsChangeDisabled == true)
                    {
                        return;
                    }
                }

                //Detection section
                ArrayList detectionCC = modelDesigner.vertexPathRigOp.CurveCharactersForVertexDetection;

                if (detectionCC.Count > 0 || (modelDesigner.characterCurrent != null && !modelDesigner.characterCurrent.isMeshObject))
                {
                    HighlightedVertex = null;
                    HighlightedEdge = null;
                    HighlightedPoly = null;
                    highlightedLatticeVertex = null;

                    #region Editable Spline highlight detection
                    if (detectionCC.Count > 0 || modelDesigner.SplinePointsHighlightableOnSelectedSplines)
                    {
                        CharacterHolder selectedCharacter = null;
                        int selectedScreenPos = -1;
                        bool cubic = false;
                        if (modelDesigner.currentOperation != modelDesigner.addCurvePointOp)
                        {
                            ArrayList characterSet;
                            if (detectionCC.Count > 0)
                            {
                                characterSet = detectionCC;
                            }
                            else//"if (modelDesigner.SplinePointsHighlightableOnSelectedSplines)"
                            {
                                characterSet = modelDesigner.AllSelectedEditableSplineCharacters;
                            }

                            float closestScreenZvalueToCamera = float.MaxValue;
                            foreach (CharacterHolder ch in characterSet)
                            {
                                CurveCharacter currentCurveCharacter = (CurveCharacter)ch.CharacterObject;
                                if (currentCurveCharacter.curves.Count > 0)
                                {
                                    Curve curve = (Curve)currentCurveCharacter.curves[0];
                                    ArrayList curveScrPositions = CurveCharacter.GetCurvePointScreenPositions(currentCurveCharacter, 0);
                                    ArrayList curveObjectPts = curve.points;
                                    if (curve.curveCBPts != null)
                                    {
                                        curveScrPositions = curve.curvePointScreenPositionsCB;
                                        curveObjectPts = curve.curveCBPts;
                                    }
                                    for (int j = 0; j < curveScrPositions.Count; j++)
                                    {
                                        if (j < curveObjectPts.Count)
                                        {
                                            Vector3 temp = (Vector3)curveScrPositions[j];
                                            if (temp.Z > 0 && temp.Z < 1 &&
                                                Math.Abs(temp.X - x) < ModelDesigner.mouseSelectionAllowance
                                                && Math.Abs(temp.Y - y) < ModelDesigner.mouseSelectionAllowance)
                                            {
                                                {
                                                    float depth = temp.Z;
                                                    if (depth < closestScreenZvalueToCamera)
                                                    {
                                                        closestScreenZvalueToCamera = depth;
                                                        selectedCharacter = ch;
                                                        selectedScreenPos = j;
                                                        cubic = curve.curveCBPts != null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        highlightedCubicPtCurveCharacter = selectedCharacter;
                        if (cubic == true)
                        {
                            highlightedCubicPtIndex = -1;
                            highlightedCBCurvePtIndex = selectedScreenPos;
                        }
                        else
                        {
                            highlightedCubicPtIndex = selectedScreenPos;
                            highlightedCBCurvePtIndex = -1;
                        }
                    }
                    else
                    {
                        highlightedCubicPtCurveCharacter = null;
                        highlightedCubicPtIndex = -1;
                        highlightedCBCurvePtIndex = -1;
                    }
                    #endregion
                }
                else if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.IsLatticeObject)
                {
                    HighlightedVertex = null;
                    HighlightedEdge = null;
                    HighlightedPoly = null;
                    highlightedCubicPtCurveCharacter = null;
                    highlightedCubicPtIndex = -1;
                    highlightedCBCurvePtIndex = -1;
                    if (modelDesigner.currentOperation == modelDesigner.vertexPathRigOp)
                    {
                        highlightedLatticeVertex = null;
                    }
                    else
                    {
                        if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex ||
                        modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge ||
                        modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon
                        )
                        {
                            #region lattice highlighting code

                            int presentTarIndex = modelDesigner.graphicWindow.CurrentPresentTargetIndex;
                            //detect object
                            LatticeVertex foundVertex = null;
                            float closest = float.MaxValue;
                            foreach (CharacterHolder ch in modelDesigner.latticeCharacters)
                            {
                                if (ch.Selected == false)
                                    continue;

                                if (ch.BoundingRectContainsPoint((int)x, (int)y) == false)
                                    continue;
                                Component comp = (Component)ch.components[0];
                                int lengthI = comp.ar_LatticeVertexs.GetLength(0);
                                int lengthJ = comp.ar_LatticeVertexs.GetLength(1);
                                int lengthK = comp.ar_LatticeVertexs.GetLength(2); ;
                                for (int i = 0; i < lengthI; i++)
                                {
                                    for (int k = 0; k < lengthK; k++)
                                    {
                                        for (int j = 0; j < lengthJ; j++)
                                        {
                                            Vector3 lv = Vector3.Zero;

                                            switch (presentTarIndex)
                                            {
                                                case 0:
                                                    lv = comp.ar_LatticeVertexs[i, j, k].scrPt0;
                                                    break;
                                                case 1:
                                                    lv = comp.ar_LatticeVertexs[i, j, k].scrPt1;
                                                    break;
                                                case 2:
                                                    lv = comp.ar_LatticeVertexs[i, j, k].scrPt2;
                                                    break;
                                                default:
                                                    lv = comp.ar_LatticeVertexs[i, j, k].scrPt3;
                                                    break;
                                            }

                                            if (lv.Z > 0 && lv.Z < 1 &&
                                                Math.Abs(lv.X - x) < ModelDesigner.mouseSelectionAllowance
                                                && Math.Abs(lv.Y - y) < ModelDesigner.mouseSelectionAllowance)
                                            {
                                                float tempDist = (float)Math.Sqrt((double)((lv.X - x) * (lv.X - x) + (lv.Y - y) * (lv.Y - y)));
                                                if (closest > tempDist)
                                                {
                                                    closest = tempDist;
                                                    foundVertex = comp.ar_LatticeVertexs[i, j, k];
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            highlightedLatticeVertex = foundVertex;

                            #endregion
                        }
                        else
                            highlightedLatticeVertex = null;
                    }
                }
                else
                {
                    highlightedLatticeVertex = null;
                    highlightedCubicPtCurveCharacter = null;
                    highlightedCubicPtIndex = -1;
                    highlightedCBCurvePtIndex = -1;
                    int lastSelectionType = -1;
                    if (HighlightedVertex != null)
                    {
                        lastSelectionType = 0;
                    }
                    else if (HighlightedEdge != null)
                    {
                        lastSelectionType = 1;
                    }
                    else if (HighlightedPoly != null)
                    {
                        lastSelectionType = 2;
                    }
                    //Main detection section
                    if (modelDesigner.currentOperation == modelDesigner.vertexPathRigOp)
                    {
                        HighlightedVertex = null;
                        HighlightedEdge = null;
                        HighlightedPoly = null;
                    }
                    else if (tool != null && tool.streamLineEngineVertexSelectionBlocked == true && tool.streamLineEngineVertexSelectionAlways == false &&
                        tool.streamLineEngineEdgeSelectionBlocked == true && tool.streamLineEngineEdgeSelectionAlways == false &&
                        tool.streamLineEnginePolygonSelectionBlocked == true && tool.streamLineEnginePolygonSelectionAlways == false)
                    {
                        HighlightedVertex = null;
                        HighlightedEdge = null;
                        HighlightedPoly = null;
                    }
                    else if (modelDesigner.currentOperation != null && AnimationDesignGraphicWindow.VisualToolEventSuspended == false &&
                        modelDesigner.currentOperation.ItemHighlightBlocked == true)
                    {
                        HighlightedVertex = null;
                        HighlightedEdge = null;
                        HighlightedPoly = null;
                    }
                    else if ((modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.vertex &&
                        modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.edge &&
                        modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.border &&
                        modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.polygon)
                        &&
                        !(tool != null && tool.WorkOnSubobjectsInAllModes == true)
                        )
                    {
                        HighlightedVertex = null;
                        HighlightedEdge = null;
                        HighlightedPoly = null;
                    }
                    else
                    {
                        Vertex foundVertex = null;
                        Edge foundEdge = null;
                        Polygon foundPoly = null;

                        bool detectAllVisibleObject = false;
                        int where = -1;
                        if (isElementSensitive && enabled)
                        {
                            where = -1;
                        }
                        else
                        {
                            where = -1;
                            if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
                                where = 0;
                            else if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge || modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.border)
                                where = 1;
                            else if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
                                where = 2;
                        }

                        if (modelDesigner.currentOperation != null && AnimationDesignGraphicWindow.VisualToolEventSuspended == false &&
                            modelDesigner.currentOperation.HilightItemUnDefined == true)
                        {
                            where = -1;
                        }
                        if (tool != null && tool.HilightItemUnDefined == true)
                        {
                            where = -1;
                        }
                        if (where == -1)
                        {
                            if (tool != null && tool.streamLineEngineVertexSelectionBlocked == true && tool.streamLineEngineEdgeSelectionBlocked == true)
                            {
                                where = 2;
                            }
                            else if (tool != null && tool.streamLineEngineVertexSelectionBlocked == true && tool.streamLineEnginePolygonSelectionBlocked == true)
                            {
                                where = 1;
                            }
                            else if (tool != null && tool.streamLineEngineEdgeSelectionBlocked == true && tool.streamLineEnginePolygonSelectionBlocked == true)
                            {
                                where = 0;
                            }
                        }
                        if (where == -1 && modelDesigner.currentOperation == null && tool == null)
                        {
                            if (ModelDesigner.MultiSelectionDisabledOnModeChanged && modelDesigner.modeChanged_MultiSelection)
                            {
                                if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
                                    where = 0;
                                else if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge || modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.border)
                                    where = 1;
                                else if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
                                    where = 2;
                            }
                            else if (ModelDesigner.MultiSelectionDisabledIfSelectionExisting)
                            {
                                if (modelDesigner.transformManager.HasPolygonSelection())
                                {
                                    where = 2;
                                }
                                else if (modelDesigner.transformManager.HasEdgeSelection())
                                {
                                    where = 1;
                                }
                                else if (modelDesigner.transformManager.HasPureVertexSelection())
                                {
                                    where = 0;
                                }
                            }
                        }
                        if (tool != null)
                        {
                            if (tool.streamLineEnginePolygonSelectionAlways == true ||
                                tool.streamLineEngineEdgeSelectionAlways == true ||
                                tool.streamLineEngineVertexSelectionAlways == true)
                            {
                                where = -1;
                            }
                        }
                        if (tool != null && tool.WorkOnSubobjectsInAllModes == true)
                        {
                            where = -1;
                        }

                        bool detectAllSelectedObject = true;//if screen ray penetrates a mesh, it will hit it, or else it hit nothing
                        if (tool != null)
                        {
                            detectAllVisibleObject = tool.detectAllVisibleObject;
                            detectAllSelectedObject = tool.detectAllSelectedObject;
                        }
                        if (itemTypeIn > -1)
                        {
                            where = itemTypeIn;
                        }
                        object targetSelected;
                        if (where == 2)
                        {
                            //with Embree, It would be slightly better to pick the closest square which contains the mouse.
                            //we'd have to measure the distance from the center though!!
                            if (canUseEmbree == true && Util.embreeSceneCommited_Poly)
                            {
                                Vector3 snapPt;
                                targetSelected = DetectPolygonByEmbree(x, y, out snapPt);
                            }
                            else
                            {
                                DetectPolygon(true, detectAllSelectedObject, x, y, isFineDetection, out targetSelected);
                            }
                        }
                        else
                        {
                            DetectItem(canUseEmbree, true, false, detectAllVisibleObject, detectAllSelectedObject, ignoreGizmoHighlightedStatus, false, null, x, y, isFineDetection, where, out targetSelected, out Vector3 snapPt);
                        }

                        if (targetSelected != null)
                        {
                            switch (where)
                            {
                                case 0:
                                    foundVertex = (Vertex)targetSelected;
                                    break;
                                case 1:
                                    foundEdge = (Edge)targetSelected;
                                    break;
                                case 2:
                                    foundPoly = (Polygon)targetSelected;
                                    break;
                                default:
                                    if (targetSelected is Vertex)
                                    {
                                        foundVertex = (Vertex)targetSelected;
                                    }
                                    else if (targetSelected is Edge)
                                    {
                                        foundEdge = (Edge)targetSelected;
                                    }
                                    else if (targetSelected is Polygon)
                                    {
                                        foundPoly = (Polygon)targetSelected;
                                    }
                                    break;
                            }

                            if (foundVertex != null && BaseVertex.IsHidden(foundVertex) == true && IsDrawMeshToolActivated == false)
                            {
                                foundVertex = null;
                            }
                            if (modelDesigner.currentOperation != null && AnimationDesignGraphicWindow.VisualToolEventSuspended == false)
                            {
                                if (modelDesigner.currentOperation.VertexHilightBlocked == true)
                                {
                                    foundVertex = null;
                                }
                                if (modelDesigner.currentOperation.EdgeHilightBlocked == true)
                                {
                                    foundEdge = null;
                                }
                                if (modelDesigner.currentOperation.PolygonHilightBlocked == true)
                                {
                                    foundPoly = null;
                                }
                            }
                            if (tool != null)
                            {
                                if (tool.streamLineEngineVertexSelectionBlocked == true && tool.streamLineEngineVertexSelectionAlways == false)
                                {
                                    foundVertex = null;
                                }
                                if (tool.streamLineEngineEdgeSelectionBlocked == true && tool.streamLineEngineEdgeSelectionAlways == false)
                                {
                                    foundEdge = null;
                                }
                                if (tool.streamLineEnginePolygonSelectionBlocked == true && tool.streamLineEnginePolygonSelectionAlways == false)
                                {
                                    foundPoly = null;
                                }
                            }
                        }
                        if (detectAllVisibleObject == false)
                        {
                            if (foundVertex != null && foundVertex.component != null && foundVertex.component.characterHolder != null &&
                                foundVertex.component.characterHolder.character != null && foundVertex.component.characterHolder.character.isSelectedForAnimationDesign == false)
                            {
                                foundVertex = null;
                            }
                            if (foundEdge != null && foundEdge.component != null && foundEdge.component.characterHolder != null &&
                                foundEdge.component.characterHolder.character != null && foundEdge.component.characterHolder.character.isSelectedForAnimationDesign == false)
                            {
                                foundEdge = null;
                            }
                            if (foundPoly != null && foundPoly.component != null && foundPoly.component.characterHolder != null &&
                                foundPoly.component.characterHolder.character != null && foundPoly.component.characterHolder.character.isSelectedForAnimationDesign == false)
                            {
                                foundPoly = null;
                            }
                        }
                        {
                            HighlightedVertex = foundVertex;
                            HighlightedEdge = foundEdge;
                            HighlightedPoly = foundPoly;
                        }
                    }

                    //item change detection mechanism, no need for detailed types
                    {
                        int currentSelectionType = -1;
                        if (HighlightedVertex != null)
                        {
                            currentSelectionType = 0;
                        }
                        else if (HighlightedEdge != null)
                        {
                            currentSelectionType = 1;
                        }
                        else if (HighlightedPoly != null)
                        {
                            currentSelectionType = 2;
                        }
                        if (lastSelectionType != currentSelectionType && modelDesigner.graphicWindow.smartTipsSystem.menuShown == true)
                        {
                            modelDesigner.graphicWindow.idleStartTime = -1000.0f;
                        }
                    }
                }
            }
            #endregion

            public void GetTopMostItem(float x, float y, object objVertex, object objEdge, object objPoly, Vector3 vertexPt, Vector3 edgePt, Vector3 polyPt, out object topItem, out Vector3 topPt)
            {
                GetTopMostItem(false, true, x, y, AnimationDesignGraphicWindow.mouseSelectionAllowance, false, objVertex, objEdge, objPoly, vertexPt, edgePt, polyPt, out topItem, out topPt);
            }
        }
    }
}
