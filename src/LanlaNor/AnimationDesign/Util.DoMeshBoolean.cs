/*
 * Runs one mesh boolean between two block units. It builds their faces and spatial cell
 * containers, finds the points where the two meshes cut each other, links those cut points into
 * holders, splits polygons along them, and then hands the pieces to BuildBooleanGroups, which
 * applies the operation flags. The add flag skips all the intersection work and goes straight to
 * grouping. With isForPathChamfer set, a dedicated set of cut point finders runs instead.
 * Afterwards the two closed holder loops are zipped together into a strip of new vertices and
 * polygons in component A, curved or straight depending on chamferSegs. Each stage writes its
 * elapsed milliseconds into class-level timing counters.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Timers;
using System.Security.Cryptography;
using DevExpress.LookAndFeel;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Summary description for Util.
	/// </summary>
    public partial class Util
    {
        /// <summary>
        /// Both units are changed in place. bCopied exempts B's component from the integrity check
        /// and the material step at the end. cut skips welding and material assignment, and cut
        /// together with refine stops right after polygons are divided. In chamfer mode a plain
        /// Exception is thrown whenever an expected edge between two result vertices cannot be
        /// found.
        /// </summary>
        private static void DoMeshBoolean(BooleanBlockUnit bluA, BooleanBlockUnit bluB,
            bool bCopied, bool add, bool union, bool intersect, bool subtractAB, bool subtractBA, bool chop, 
                                                    bool cut, bool refine, bool split, bool removeInside, bool removeOutside, bool adpaptComponentAMaterial,
            bool isForPathChamfer, int chamferSegs, float chamferRadius)
        {
            // The character holders are captured before any mesh work and passed crosswise at the
            // end: A's material step receives B's holder, and B's receives A's.
            CharacterHolder ch_A = bluA.component.characterHolder;
            CharacterHolder ch_B= bluB.component.characterHolder;

            // Both lists go to the material step at the end, and nothing in this method adds to
            // them before that call.
            ArrayList arDel_A = new ArrayList();
            ArrayList arDel_B = new ArrayList();

            bool isforPathChamfer = isForPathChamfer;
            // Sticky flag: set once any finder reports a cut point and never cleared. If it stays
            // false and neither union nor add is set, the whole cutting and grouping stage is
            // skipped.
            bool findCutPoint = false;

            // ti is the running checkpoint. Each timing block measures from the previous
            // checkpoint and then moves ti forward, so each counter covers only its own stage.
            DateTime ti = DateTime.Now;
            TimeSpan timeSpan;

            if (!add)
            {
                // boolean_UnitProcessTimea is reset on every call, while boolean_UnitProcessTime
                // is only ever added to here, so it keeps growing across calls.
                boolean_UnitProcessTimea = 0;
                ti = DateTime.Now;

                // build faces of blu_A and blu_B
                // this should be ahead of all other functions
                bluA.BuildFaces();
                bluB.BuildFaces();

                DateTime ti_1 = DateTime.Now;
                timeSpan = ti_1 - ti;
                ti = ti_1;
                boolean_UnitProcessTimea += (int)timeSpan.TotalMilliseconds;
                boolean_UnitProcessTime += (int)timeSpan.TotalMilliseconds;

                // update info of cubic cell container
                bluB.CreateObjectCubicCellContainer(true);

                DateTime ti_2 = DateTime.Now;
                timeSpan = ti_2 - ti;
                ti = ti_2;

                boolean_UnitProcessTime += (int)timeSpan.TotalMilliseconds;

                // In chamfer mode the face cut range states are set in both directions for both
                // passes, and each kind of finder runs in both directions. Unlike the other
                // branch, it does not run BuildComponentFaceInfo_Stage2, does not rebuild the cell
                // containers with false, does not test for overlapping faces and does not tidy
                // edge cut points.
                if (isforPathChamfer)
                {
                    // The value booleanSnapRange_Min returns for the two components is the single
                    // tolerance handed to all twelve finders below.
                    float snapRange_Min = booleanSnapRange_Min(bluA.component, bluB.component);

                    BooleanBlockUnit.SetFaceCutRangeStateFirstPass(bluA, bluB);
                    BooleanBlockUnit.SetFaceCutRangeStateFirstPass(bluB, bluA);
                    SetFaceCutRangeStateSecondPass(bluA, bluB);
                    SetFaceCutRangeStateSecondPass(bluB, bluA);


                    // Each finder returns true when it made cut points, and any true sets
                    // findCutPoint. All twelve calls run whatever earlier ones returned, so
                    // finding a point never skips the remaining kinds.
                    if (CreateBooleanCutPoints_VertexToVertex((BooleanBlockUnit)bluA, (BooleanBlockUnit)bluB, snapRange_Min))
                        findCutPoint = true;
                    if (CreateBooleanCutPoints_VertexToVertex((BooleanBlockUnit)bluB, (BooleanBlockUnit)bluA, snapRange_Min))
                        findCutPoint = true;

                    if (CreateBooleanCutPoints_VertexToEdge((BooleanBlockUnit)bluA, (BooleanBlockUnit)bluB, snapRange_Min))
                        findCutPoint = true;
                    if (CreateBooleanCutPoints_VertexToEdge((BooleanBlockUnit)bluB, (BooleanBlockUnit)bluA, snapRange_Min))
                        findCutPoint = true;

                    if (CreateBooleanCutPoints_EdgeToVertex((BooleanBlockUnit)bluA, (BooleanBlockUnit)bluB, snapRange_Min))
                        findCutPoint = true;
                    if (CreateBooleanCutPoints_EdgeToVertex((BooleanBlockUnit)bluB, (BooleanBlockUnit)bluA, snapRange_Min))
                        findCutPoint = true;

                    if (CreateBooleanCutPoints_EdgeToEdge((BooleanBlockUnit)bluA, (BooleanBlockUnit)bluB, snapRange_Min))
                        findCutPoint = true;
                    if (CreateBooleanCutPoints_EdgeToEdge((BooleanBlockUnit)bluB, (BooleanBlockUnit)bluA, snapRange_Min))
                        findCutPoint = true;

                    if (CreateBooleanCutPoints_VertexToFace((BooleanBlockUnit)bluA, (BooleanBlockUnit)bluB, snapRange_Min))
                        findCutPoint = true;
                    if (CreateBooleanCutPoints_VertexToFace((BooleanBlockUnit)bluB, (BooleanBlockUnit)bluA, snapRange_Min))
                        findCutPoint = true;

                    if (CreateBooleanCutPoints_EdgeToFace((BooleanBlockUnit)bluA, (BooleanBlockUnit)bluB, snapRange_Min))
                        findCutPoint = true;
                    if (CreateBooleanCutPoints_EdgeToFace((BooleanBlockUnit)bluB, (BooleanBlockUnit)bluA, snapRange_Min))
                        findCutPoint = true;
                }
                else
                {
                    // stp 1 先处理faceCutRangeState
                    // process cutpoint is different on  faceCutRangeState 
                    BooleanBlockUnit.SetFaceCutRangeStateFirstPass(bluA, bluB);

                    // In this branch the first pass runs only as (A, B), while the second pass
                    // runs in both directions.
                    SetFaceCutRangeStateSecondPass(bluA, bluB);
                    SetFaceCutRangeStateSecondPass(bluB, bluA);

                    // stp 2 build startEndPosition, and  snapStatusA/B and snapStrengthA/B for all faces
                    BuildComponentFaceInfo_Stage2(bluA.component);
                    BuildComponentFaceInfo_Stage2(bluB.component);

                    // update info of cubic cell container
                    bluA.CreateObjectCubicCellContainer(false);
                    bluB.CreateObjectCubicCellContainer(false);

                    DateTime ti_3 = DateTime.Now;
                    timeSpan = ti_3 - ti;
                    ti = ti_3;
                    // This counter is overwritten rather than summed. It covers the cut range
                    // passes, Stage2 and the cell container rebuild since the last checkpoint.
                    boolean_ProjTestTime1 = (int)timeSpan.TotalMilliseconds;

					// When the units have overlapping faces the method returns here, before any
					// cut point exists, so no integrity check or material assignment runs for this
					// call either.
					if (!add && BooleanBlockUnit.HasOverlapFaces(bluA, bluB))
						return;

                    //stp 3 createBooleanCutPoints
                    bool temp;
                    // Pairings among vertex, edge and internalEdge run only with A as the first
                    // unit. Each pairing against face runs twice: A's elements against B's faces,
                    // then B's against A's. The out value is OR-ed into findCutPoint after every
                    // call.
                    CreateBooleanCutPoints(bluA, bluB, ModelDesigner.CutPointTarget.vertex, ModelDesigner.CutPointTarget.vertex, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    CreateBooleanCutPoints(bluA, bluB, ModelDesigner.CutPointTarget.vertex, ModelDesigner.CutPointTarget.edge, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    CreateBooleanCutPoints(bluA, bluB, ModelDesigner.CutPointTarget.edge, ModelDesigner.CutPointTarget.vertex, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    CreateBooleanCutPoints(bluA, bluB, ModelDesigner.CutPointTarget.vertex, ModelDesigner.CutPointTarget.internalEdge, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    CreateBooleanCutPoints(bluA, bluB, ModelDesigner.CutPointTarget.internalEdge, ModelDesigner.CutPointTarget.vertex, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    CreateBooleanCutPoints(bluA, bluB, ModelDesigner.CutPointTarget.edge, ModelDesigner.CutPointTarget.edge, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    CreateBooleanCutPoints(bluA, bluB, ModelDesigner.CutPointTarget.edge, ModelDesigner.CutPointTarget.internalEdge, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    CreateBooleanCutPoints(bluA, bluB, ModelDesigner.CutPointTarget.internalEdge, ModelDesigner.CutPointTarget.edge, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    CreateBooleanCutPoints(bluA, bluB, ModelDesigner.CutPointTarget.internalEdge, ModelDesigner.CutPointTarget.internalEdge, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    CreateBooleanCutPoints(bluA, bluB, ModelDesigner.CutPointTarget.vertex, ModelDesigner.CutPointTarget.face, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    CreateBooleanCutPoints(bluB, bluA, ModelDesigner.CutPointTarget.vertex, ModelDesigner.CutPointTarget.face, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    CreateBooleanCutPoints(bluA, bluB, ModelDesigner.CutPointTarget.edge, ModelDesigner.CutPointTarget.face, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    CreateBooleanCutPoints(bluB, bluA, ModelDesigner.CutPointTarget.edge, ModelDesigner.CutPointTarget.face, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    CreateBooleanCutPoints(bluA, bluB, ModelDesigner.CutPointTarget.internalEdge, ModelDesigner.CutPointTarget.face, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    CreateBooleanCutPoints(bluB, bluA, ModelDesigner.CutPointTarget.internalEdge, ModelDesigner.CutPointTarget.face, out temp);
                    findCutPoint = temp ? true : findCutPoint;

                    // Step 4. fix info of cutpos of edge
                    // 修补 edgecutpoint 部分参数
                    TidyUpEdgeCutPoints(bluA, bluB);
                }
            }

            DateTime ti_4 = DateTime.Now;
            timeSpan = ti_4 - ti;
            ti = ti_4;
            // In add mode nothing has run since ti was set at method entry, so this counter then
            // measures only the time since entry.
            boolean_ProjTestTime = (int)timeSpan.TotalMilliseconds;

            // The single | evaluates all three operands. union and add reach grouping even when no
            // cut point was found, while any other operation without cut points falls straight
            // through to the checks at the end.
            if (findCutPoint | union | add)
            {
                ArrayList arr_cutPHolders_Path = new ArrayList();

                // Steps 5 to 12 turn raw cut points into linked holders and split polygons. They
                // run only when the meshes were intersected above; add mode skips them and goes
                // straight to grouping.
                if (!add)
                {
                    //Step 5

                    // 找到 adj cutpoint
                    FindAdjFaceCutPoints(bluA);
                    FindAdjFaceCutPoints(bluB);

                    //Step 7


                    // 清除 media cutpoint
                    RemoveMediaCutPoint(bluA);
                    RemoveMediaCutPoint(bluB);

                    // 只处理有adjpt的edge
                    BuildFaceUnfoldDataInfo(bluA);
                    BuildFaceUnfoldDataInfo(bluB);

                    // Step 8
                    BuildFaceCutPointHolders(bluA, bluB);

                    //Step 9

                    SetupFaceCutPointHolders(bluA, bluB);
                    SetupFaceCutPointHolders(bluB, bluA);

                    // before BuildFaceEdgeCutPointLink()
                    // 删除 faceCutPointHolder里多余的adjCph
                    RemoveRedundantAdjFaceCutPointHolders(bluA);
                    RemoveRedundantAdjFaceCutPointHolders(bluB);

                    //Step 10
                    SnapFaceCutPointHolders(bluA, bluB);

                    if (!cut)
                        WeldCutPointHolders(bluA, bluB);

                    //Step 11
                    RemoveMediaCutPointHolders(bluA, bluB);

                    // The edge cut point links exist only between these calls: they are built, the
                    // second redundancy pass runs, and they are cleared again before polygon
                    // division.
                    BuildFaceEdgeCutPointLink(bluA);
                    BuildFaceEdgeCutPointLink(bluB);

                    RemoveRedundantAdjFaceCutPointHolders2(bluA);
                    RemoveRedundantAdjFaceCutPointHolders2(bluB);

                    ClearFaceEdgeCutPointLink(bluA);
                    ClearFaceEdgeCutPointLink(bluB);

                    RemoveMediaFaceCutPointHolders(bluA, bluB);

                    // for export solidObject into 3DPath
                    // a pre 3d path boolean, with no additional cutpoint and new polygons have been added
                    if (isForPathChamfer)
                    {
                        // arr_targetCuts gathers every holder that has an adjacency list, from cut
                        // points on both units' face edges. For B the holder is reached through
                        // cutPtOnBooleanObject, for A directly. A holder reached from several cut
                        // points appears several times.
                        ArrayList arr_tokenCut = new ArrayList();
                        ArrayList arr_targetCuts = new ArrayList();

                        foreach (FaceEdge fe in bluB.faceEdges)
                        {
                            foreach (ModelDesigner.FaceCutPoint cp in fe.cutPoints)
                            {
                                ModelDesigner.FaceCutPointHolder fch = (ModelDesigner.FaceCutPointHolder)cp.cutPtOnBooleanObject.cph;
                                if (fch.adjCutPointHolders != null)
                                    arr_targetCuts.Add(fch);
                            }
                        }

                        foreach (FaceEdge fe in bluA.faceEdges)
                        {
                            foreach (ModelDesigner.FaceCutPoint cp in fe.cutPoints)
                            {
                                ModelDesigner.FaceCutPointHolder fch = (ModelDesigner.FaceCutPointHolder)cp.cph;
                                if (fch.adjCutPointHolders != null)
                                    arr_targetCuts.Add(fch);
                            }
                        }

                        // check flag
                        foreach (ModelDesigner.FaceCutPointHolder fch in arr_targetCuts)
                            fch.generalFlag = true;

                        foreach (ModelDesigner.FaceCutPointHolder fch in arr_targetCuts)
                            if (fch.generalFlag)
                            {
                                fch.generalFlag = false;
                                arr_tokenCut.Add(fch.cutPtHolderOnBooleanObject);
                            }

                        // Each pass takes the first queued holder, traces the chain of adjacent
                        // holders through it, and removes every traced holder from the queue. The
                        // start itself is always traced, so the queue shrinks every pass and the
                        // loop ends.
                        while (arr_tokenCut.Count > 0)
                        {
                            ArrayList arCP = new ArrayList();

                            ModelDesigner.FaceCutPointHolder fch_toCheck = (ModelDesigner.FaceCutPointHolder)arr_tokenCut[0];
                            bool isClosePoly = false;

                            ArrayList arVisit = new ArrayList();
                            arVisit.Add(fch_toCheck);

                            // A holder with no adjacent holders forms a one-element chain that is
                            // simply removed.
                            if (fch_toCheck.adjCutPointHolders.Count > 0)
                            {
                                // !!! go adj direction 0
                                ModelDesigner.FaceCutPointHolder fch_pre = null, fch_next = fch_toCheck, fch_adj;

                                while (fch_next != null)
                                {
                                    fch_adj = null;
                                    // Walking rule: step to adjacency entry 0 unless that is where
                                    // the walk came from, else to entry 1. A holder whose only
                                    // neighbour is the previous one yields null and ends the walk.
                                    if ((ModelDesigner.FaceCutPointHolder)fch_next.adjCutPointHolders[0] != fch_pre)
                                        fch_adj = (ModelDesigner.FaceCutPointHolder)fch_next.adjCutPointHolders[0];
                                    else if (fch_next.adjCutPointHolders.Count > 1)
                                        fch_adj = (ModelDesigner.FaceCutPointHolder)fch_next.adjCutPointHolders[1];

                                    // Getting back to the start closes the loop only after more
                                    // than two visits, so a loop needs at least three holders.
                                    // Example: s, a, b, then a step back to s closes it with
                                    // arVisit = [s, a, b].
                                    if (fch_adj == fch_toCheck && arVisit.Count > 2)
                                    {
                                        isClosePoly = true;
                                        break;
                                    }
                                    else
                                    {
                                        fch_pre = fch_next;
                                        fch_next = fch_adj;
                                        if (fch_next == null)
                                            break;
                                        arVisit.Add(fch_next);
                                    }
                                }
                                // !!! go adj direction 0

                                // !!! go adj direction 1
                                ArrayList arVisit_r = new ArrayList();
                                // For an open chain the walk restarts at the start in the other
                                // direction. The first forward step is used as fch_pre so the walk
                                // does not retrace it. Holders found are prepended one by one, so
                                // arVisit ends up ordered end to end: forward [s, a, b] plus
                                // backward c then d gives [d, c, s, a, b].
                                if (!isClosePoly)
                                {
                                    fch_pre = null;
                                    if (arVisit.Count > 1)
                                        fch_pre = (ModelDesigner.FaceCutPointHolder)arVisit[1];
                                    fch_next = fch_toCheck;

                                    while (fch_next != null)
                                    {
                                        fch_adj = null;
                                        if ((ModelDesigner.FaceCutPointHolder)fch_next.adjCutPointHolders[0] != fch_pre)
                                            fch_adj = (ModelDesigner.FaceCutPointHolder)fch_next.adjCutPointHolders[0];
                                        else if (fch_next.adjCutPointHolders.Count > 1)
                                            fch_adj = (ModelDesigner.FaceCutPointHolder)fch_next.adjCutPointHolders[1];

                                        // Reaching the start from this side would mean the chain
                                        // is closed, which the forward walk has already ruled out,
                                        // so it throws.
                                        if (fch_adj == fch_toCheck && arVisit_r.Count > 1)
                                            throw new Exception();

                                        fch_pre = fch_next;
                                        fch_next = fch_adj;
                                        if (fch_next == null)
                                            break;
                                        arVisit_r.Add(fch_adj);
                                    }
                                }
                                // !!! go adj direction 1

                                // !!! adjust
                                for (int i = 0; i < arVisit_r.Count; i++)
                                    arVisit.Insert(0, arVisit_r[i]);
                            }
                            //get CutPointHolders
                            arCP = arVisit;

                            // Only closed loops whose start holder has exactly two neighbours are
                            // kept as rims. Open chains are traced only so they can be taken off
                            // the queue.
                            if (isClosePoly && fch_toCheck.adjCutPointHolders.Count == 2)
                                arr_cutPHolders_Path.Add(arCP);

                            foreach (ModelDesigner.FaceCutPointHolder fch in arCP)
                                arr_tokenCut.Remove(fch);
                        }
                    }

                    // step 12
                    bool divideA, divideB;
                    DivideBooleanPolygon(bluA, out divideA);
                    DivideBooleanPolygon(bluB, out divideB);
                }

                DateTime ti_7 = DateTime.Now;
                timeSpan = ti_7 - ti;
                ti = ti_7;
                boolean_CutRouteProcessTime += (int)timeSpan.TotalMilliseconds;

                // With cut and refine together the method returns here. Polygons are already
                // divided, but grouping, integrity checks and material assignment do not run.
                if (cut && refine) return;

                // sepearate the building link face polygons
                BuildBooleanGroups(bluA, bluB, add, union, intersect, subtractAB, subtractBA, chop, cut, refine, split, removeInside, removeOutside, adpaptComponentAMaterial, isForPathChamfer);

                // Chamfer strip: the closed holder loops from the boolean become rims A and B.
                // Each matched pair of rim points becomes a rung of fillSegs vertices, and
                // neighbouring rungs are bridged with polygons.
                if (isForPathChamfer)
                {
                    // This pass copies the last non-null subobjectMiscInfo from each holder's face
                    // cut points onto the holder, which the orderNum matching below depends on. It
                    // also checks that every consecutive pair of result vertices is joined by an
                    // edge, throwing if not.
                    foreach (ArrayList ar_cph in arr_cutPHolders_Path)
                    {
                        ArrayList arVertex = new ArrayList();
                        ArrayList arEdge = new ArrayList();
                        for (int i = 0; i < ar_cph.Count; i++)
                        {
                            ModelDesigner.FaceCutPointHolder fch_A = (ModelDesigner.FaceCutPointHolder)ar_cph[i];
                            // The (i + 1) % Count wrap pairs the last holder with the first, so
                            // the closing edge of the loop is checked as well.
                            ModelDesigner.FaceCutPointHolder fch_B = (ModelDesigner.FaceCutPointHolder)ar_cph[(i + 1) % ar_cph.Count];

                            // need export the subobjectmiscinfo to polygonMiscInfo later
                            foreach (ModelDesigner.FaceCutPoint fcp in fch_A.faceCutPoints)
                            {
                                if (fcp.subobjectMiscInfo != null)
                                    fch_A.subobjectMiscInfo = fcp.subobjectMiscInfo;
                            }

                            arVertex.Add(fch_A.resultVertex);

                            BaseEdge[] eyas_arEdges = BaseVertex.GetEdgeArray(fch_A.resultVertex);
                            Edge targetEdge = null;
                            foreach (Edge edge in eyas_arEdges)
                            {
                                BaseVertex vertA = BaseEdge.GetVertA(edge);
                                BaseVertex vertB = BaseEdge.GetVertB(edge);
                                if (vertA == fch_B.resultVertex || vertB == fch_B.resultVertex)
                                {
                                    targetEdge = edge;
                                    break;
                                }
                            }
                            if (targetEdge == null)
                                throw new Exception();
                            arEdge.Add(targetEdge);
                        }
                    }

                    // Only the first two collected loops are used, as rims A and B, so the cut has
                    // to yield at least two.
                    ArrayList ar_cphA = (ArrayList)arr_cutPHolders_Path[0];
                    ArrayList ar_cphB = (ArrayList)arr_cutPHolders_Path[1];

                    // ht maps each rim vertex to the normalized mean of the second normal
                    // (normal_03, normal_04) that ComputeBorderEdgeNormals gives for its outgoing
                    // and incoming rim edges. For example, (1,0,0) and (0,1,0) give about
                    // (0.707,0.707,0). These directions steer the chamfer curve.
                    System.Collections.Hashtable ht = new System.Collections.Hashtable();
                    SlimDX.Vector3 normal_01 = SlimDX.Vector3.Zero, normal_03 = SlimDX.Vector3.Zero;
                    SlimDX.Vector3 normal_02 = SlimDX.Vector3.Zero, normal_04 = SlimDX.Vector3.Zero;
                    for (int i = 0; i < 2; i++)
                    {
                        ArrayList ar = i == 0 ? ar_cphA : ar_cphB;
                        ArrayList arVertex = new ArrayList();
                        ArrayList arEdge = new ArrayList();
                        for (int j = 0; j < ar.Count; j++)
                        {
                            ModelDesigner.FaceCutPointHolder fch_A = (ModelDesigner.FaceCutPointHolder)ar[j];
                            ModelDesigner.FaceCutPointHolder fch_B = (ModelDesigner.FaceCutPointHolder)ar[(j + 1) % ar.Count];

                            arVertex.Add(fch_A.resultVertex);

                            BaseEdge[] eyas_arEdges = BaseVertex.GetEdgeArray(fch_A.resultVertex);
                            Edge targetEdge = null;
                            foreach (Edge edge in eyas_arEdges)
                            {
                                BaseVertex vertA = BaseEdge.GetVertA(edge);
                                BaseVertex vertB = BaseEdge.GetVertB(edge);
                                if (vertA == fch_B.resultVertex || vertB == fch_B.resultVertex)
                                {
                                    targetEdge = (Edge)edge;
                                    break;
                                }
                            }
                            if (targetEdge == null)
                                throw new Exception();
                            arEdge.Add(targetEdge);
                        }

                        for (int j = 0; j < arVertex.Count; j++)
                        {
                            Vertex vert = (Vertex)arVertex[j];
                            Edge targetEdge = (Edge)arEdge[j];
                            // The incoming edge is the previous entry with wrap, so for j = 0 it
                            // is the last edge of the rim.
                            Edge preEdge = (Edge)arEdge[(arEdge.Count + j - 1) % arEdge.Count];
                            BaseEdge.ComputeBorderEdgeNormals(targetEdge, out normal_01, out normal_03);
                            BaseEdge.ComputeBorderEdgeNormals(preEdge, out normal_02, out normal_04);

                            ht[vert] = My3DUtil.NormalizeVector3(0.5f * (normal_03 + normal_04));
                        }
                    }
                    //------
                    // find same first
                    int targetIndex_A = -1, targetIndex_B = -1;
                    // Finds the first A holder whose subobjectMiscInfo.orderNum also occurs on a B
                    // holder, and that pair becomes the common start of both rims. If none
                    // matches, both rims keep their order and are neither rotated nor reversed.
                    for (int i = 0; i < ar_cphA.Count; i++)
                    {
                        ModelDesigner.FaceCutPointHolder fch_A = (ModelDesigner.FaceCutPointHolder)ar_cphA[i];
                        if (fch_A.subobjectMiscInfo != null)
                        {
                            for (int j = 0; j < ar_cphB.Count; j++)
                            {
                                ModelDesigner.FaceCutPointHolder fch_B = (ModelDesigner.FaceCutPointHolder)ar_cphB[j];
                                if (fch_B.subobjectMiscInfo != null && fch_B.subobjectMiscInfo.orderNum == fch_A.subobjectMiscInfo.orderNum)
                                {
                                    targetIndex_A = i;
                                    targetIndex_B = j;
                                    break;
                                }
                            }
                        }
                        if (targetIndex_A != -1)
                            break;
                    }

                    // adjust
                    if (targetIndex_A != -1)
                    {
                        ArrayList arr_A_Temp = new ArrayList();
                        ArrayList arr_B_Temp = new ArrayList();

                        // Each rim is rotated so its matched holder sits at index 0: an A of five
                        // with targetIndex_A 3 becomes [3, 4, 0, 1, 2].
                        for (int i = 0; i < ar_cphA.Count; i++)
                            arr_A_Temp.Add(ar_cphA[(targetIndex_A + i) % ar_cphA.Count]);
                        for (int i = 0; i < ar_cphB.Count; i++)
                            arr_B_Temp.Add(ar_cphB[(targetIndex_B + i) % ar_cphB.Count]);
                        // check direction

                        ModelDesigner.FaceCutPointHolder fch_A_Target = (ModelDesigner.FaceCutPointHolder)arr_A_Temp[0];
                        ModelDesigner.FaceCutPointHolder fch_A_Check = (ModelDesigner.FaceCutPointHolder)arr_A_Temp[1];

                        // After rotation the last B entry is the holder just before B's start,
                        // which lets B's two possible directions be compared.
                        ModelDesigner.FaceCutPointHolder fch_B = (ModelDesigner.FaceCutPointHolder)arr_B_Temp[arr_B_Temp.Count - 1];
                        ModelDesigner.FaceCutPointHolder fch_B_Target = (ModelDesigner.FaceCutPointHolder)arr_B_Temp[0];
                        ModelDesigner.FaceCutPointHolder fch_B_Check = (ModelDesigner.FaceCutPointHolder)arr_B_Temp[1];

                        // A's first step, from index 0 to 1, is compared with B's step to index 1
                        // and B's step to its last index. If the last lies more along A's
                        // direction (larger dot), B runs the other way and is reversed keeping
                        // index 0: [b0, b1, b2, b3] becomes [b0, b3, b2, b1].
                        SlimDX.Vector3 vec_Pre = My3DUtil.NormalizeVector3(fch_A_Check.Position - fch_A_Target.Position);
                        SlimDX.Vector3 vec_Next1 = My3DUtil.NormalizeVector3(fch_B_Check.Position - fch_B_Target.Position);
                        SlimDX.Vector3 vec_Next2 = My3DUtil.NormalizeVector3(fch_B.Position - fch_B_Target.Position);

                        float dot1 = SlimDX.Vector3.Dot(vec_Pre, vec_Next1);
                        float dot2 = SlimDX.Vector3.Dot(vec_Pre, vec_Next2);

                        if (dot2 > dot1)
                        {
                            ArrayList temp = new ArrayList();
                            temp.Add(arr_B_Temp[0]);
                            for (int i = 0; i < arr_B_Temp.Count - 1; i++)
                                temp.Add(arr_B_Temp[arr_B_Temp.Count - 1 - i]);

                            arr_B_Temp = temp;
                        }
                        ar_cphA = arr_A_Temp;
                        ar_cphB = arr_B_Temp;
                    }
                    //---------------------
                    int[] indexA = new int[ar_cphA.Count];
                    int[] indexB = new int[ar_cphB.Count];

                    // set
                    for (int i = 0; i < ar_cphA.Count; i++)
                    {
                        indexA[i] = -1;
                        ((ModelDesigner.FaceCutPointHolder)ar_cphA[i]).index = i;
                    }
                    for (int i = 0; i < ar_cphB.Count; i++)
                    {
                        indexB[i] = -1;
                        ((ModelDesigner.FaceCutPointHolder)ar_cphB[i]).index = i;
                    }

                    for (int i = 0; i < ar_cphA.Count; i++)
                    {
                        ModelDesigner.FaceCutPointHolder fch_A_Temp = (ModelDesigner.FaceCutPointHolder)ar_cphA[i];
                        if (fch_A_Temp.subobjectMiscInfo != null)
                        {
                            for (int j = 0; j < ar_cphB.Count; j++)
                            {
                                ModelDesigner.FaceCutPointHolder fch_B_Temp = (ModelDesigner.FaceCutPointHolder)ar_cphB[j];
                                if (fch_B_Temp.subobjectMiscInfo != null && fch_B_Temp.subobjectMiscInfo.orderNum == fch_A_Temp.subobjectMiscInfo.orderNum)
                                {
                                    indexA[i] = j;
                                    break;
                                }
                            }
                        }
                    }

                    for (int j = 0; j < ar_cphB.Count; j++)
                    {
                        ModelDesigner.FaceCutPointHolder fch_B_Temp = (ModelDesigner.FaceCutPointHolder)ar_cphB[j];
                        if (fch_B_Temp.subobjectMiscInfo != null)
                        {
                            for (int i = 0; i < ar_cphA.Count; i++)
                            {
                                ModelDesigner.FaceCutPointHolder fch_A_Temp = (ModelDesigner.FaceCutPointHolder)ar_cphA[i];
                                if (fch_A_Temp.subobjectMiscInfo != null && fch_A_Temp.subobjectMiscInfo.orderNum == fch_B_Temp.subobjectMiscInfo.orderNum)
                                {
                                    indexB[j] = i;
                                    break;
                                }
                            }
                        }
                    }

                    // Matches that are not mutual are dropped from both sides. If A[2] points to
                    // B[4] but B[4] points to A[3], then indexA[2] and indexB[4] both become -1.
                    // The second loop does the same from B's side.
                    for (int i = 0; i < indexA.Length; i++)
                    {
                        if (indexA[i] != -1 && indexB[indexA[i]] != i)
                        {
                            indexB[indexA[i]] = -1;
                            indexA[i] = -1;
                        }
                    }
                    for (int i = 0; i < indexB.Length; i++)
                    {
                        if (indexB[i] != -1 && indexA[indexB[i]] != i)
                        {
                            indexA[indexB[i]] = -1;
                            indexB[i] = -1;
                        }
                    }

                    // Keeps matches increasing along A: sp is one past the last B index used, and
                    // a match pointing below it is cleared. Example: with the last match at B 1,
                    // sp is 2. A next match at B 5 clears indexB[2] and indexB[3] and sets sp to
                    // 6.
                    int ip = 0, sp = 0;
                    for (int i = 0; i < indexA.Length; i++)
                    {
                        if (indexA[i] != -1)
                        {
                            if (indexA[i] < sp)
                                indexA[i] = -1;
                            else
                            {
                                for (int k = sp; k < indexA[i] - 1; k++)
                                    indexB[k] = -1;
                                sp = indexA[i] + 1;
                            }
                        }
                    }
                    // Zipper walk: ip and sp restart at 0, and each pass emits one rung (A index,
                    // B index) into arOutA and arOutB, advancing one or both cursors. Once A is
                    // used up, checkOver pins ip at its last holder and only sp moves. Once B is
                    // used up, compA2 pins sp. The walk ends when both are done.
                    ip = 0;
                    sp = 0;
                    ArrayList arOutA = new ArrayList();
                    ArrayList arOutB = new ArrayList();

                    bool checkOver = false;
                    bool compA = false;
                    bool compB = false;
                    bool compA2 = false;

                    while (true)
                    {
                        // Neighbours wrap around the rim: at index 0 the previous holder is the
                        // last one, and at the last index the next holder is index 0.
                        ModelDesigner.FaceCutPointHolder p_ch_A = (ModelDesigner.FaceCutPointHolder)ar_cphA[ip];
                        ModelDesigner.FaceCutPointHolder p_ch_B = (ModelDesigner.FaceCutPointHolder)ar_cphB[sp];

                        ModelDesigner.FaceCutPointHolder p_ch_A_PreE = (ModelDesigner.FaceCutPointHolder)ar_cphA[(ar_cphA.Count + ip - 1) % ar_cphA.Count];
                        ModelDesigner.FaceCutPointHolder p_ch_B_PreE = (ModelDesigner.FaceCutPointHolder)ar_cphB[(ar_cphB.Count + sp - 1) % ar_cphB.Count];

                        ModelDesigner.FaceCutPointHolder p_ch_A_NextE = (ModelDesigner.FaceCutPointHolder)ar_cphA[(ar_cphA.Count + ip + 1) % ar_cphA.Count];
                        ModelDesigner.FaceCutPointHolder p_ch_B_NextE = (ModelDesigner.FaceCutPointHolder)ar_cphB[(ar_cphB.Count + sp + 1) % ar_cphB.Count];

                        SlimDX.Vector3 v;

                        // A is used up. Remaining B holders pair with the last A holder until one
                        // lies nearer A's wrap-around neighbour (index 0). From then on they pair
                        // with A index 0, since compB stays set.
                        if (checkOver)
                        {
                            if (indexA[ip] != -1 && indexB[sp] != -1 && indexA[ip] == sp && indexB[sp] == ip)
                            {
                                arOutA.Add(ip);
                                arOutB.Add(sp);
                                sp++;
                            }
                            else
                            {
                                v = p_ch_B.Position - p_ch_A.Position;
                                float dB_A = v.Length();

                                v = p_ch_B.Position - p_ch_A_NextE.Position;
                                float dB_NextA = v.Length();

                                if (dB_NextA < dB_A || compB)
                                {
                                    compB = true;
                                    arOutA.Add(0);
                                    arOutB.Add(sp);
                                    sp++;
                                }
                                else
                                {
                                    arOutA.Add(ip);
                                    arOutB.Add(sp);
                                    sp++;
                                }
                            }

                            if (sp == ar_cphB.Count)
                                break;
                        }
                        else if (compA2)
                        {
                            // B is used up. This mirrors the branch above: remaining A holders
                            // pair with the last B holder, or with B index 0 once compA latches.
                            if (indexA[ip] != -1 && indexB[sp] != -1 && indexA[ip] == sp && indexB[sp] == ip)
                            {
                                arOutA.Add(ip);
                                arOutB.Add(sp);
                                ip++;
                            }
                            else
                            {
                                v = p_ch_A.Position - p_ch_B.Position;
                                float dA_B = v.Length();

                                v = p_ch_A.Position - p_ch_B_NextE.Position;
                                float dA_NextB = v.Length();

                                if (dA_NextB < dA_B || compA)
                                {
                                    compA = true;
                                    arOutA.Add(ip);
                                    arOutB.Add(0);
                                    ip++;
                                }
                                else
                                {
                                    arOutA.Add(ip);
                                    arOutB.Add(sp);
                                    ip++;
                                }
                            }

                            if (ip == ar_cphA.Count)
                                break;
                        }
                        else
                        {
                            // A mutual match, or the very first pair (0, 0), emits a rung and
                            // advances both cursors. The rotation above put the matched holders at
                            // index 0.
                            if ((indexA[ip] != -1 && indexB[sp] != -1 && indexA[ip] == sp && indexB[sp] == ip) || (ip == 0 && sp == 0))
                            {
                                arOutA.Add(ip);
                                arOutB.Add(sp);
                                ip++;
                                sp++;
                            }
                            else if (ip > 0 && indexA[ip - 1] != -1 && indexB[sp] != -1 && indexA[ip - 1] == sp && indexB[sp] == ip - 1)
                            {
                                // The current B holder is matched to the previous A holder, so B
                                // catches up: the rung reuses A index ip - 1 and only sp advances.
                                arOutA.Add(ip - 1);
                                arOutB.Add(sp);
                                sp++;
                            }
                            else if (sp > 0 && indexA[ip] != -1 && indexB[sp - 1] != -1 && indexA[ip] == sp - 1 && indexB[sp - 1] == ip)
                            {
                                // Mirror case: the current A holder is matched to the previous B
                                // holder, so only ip advances.
                                arOutA.Add(ip);
                                arOutB.Add(sp - 1);
                                ip++;
                            }
                            else if (indexA[ip] == -1 && indexB[sp] != -1)
                            {
                                // Only B is matched. The unmatched A holder joins whichever of B's
                                // previous or current holders is nearer, and joining the previous
                                // one advances only ip so B stays at its match. At sp 0 the
                                // previous distance is float.MaxValue, so index -1 is never
                                // chosen.
                                v = p_ch_A.Position - p_ch_B_PreE.Position;
                                float pA_Length_2_PreB = v.Length();
                                v = p_ch_A.Position - p_ch_B.Position;
                                float pA_Length_2_CurB = v.Length();
                                if (sp == 0)
                                    pA_Length_2_PreB = float.MaxValue;

                                if (pA_Length_2_PreB < pA_Length_2_CurB)
                                {
                                    arOutA.Add(ip);
                                    arOutB.Add(sp - 1);
                                    ip++;
                                }
                                else
                                {
                                    arOutA.Add(ip);
                                    arOutB.Add(sp);
                                    ip++;
                                    sp++;
                                }
                            }
                            else if (indexB[sp] == -1 && indexA[ip] != -1)
                            {
                                // Mirror case: only A is matched, so the unmatched B holder joins
                                // A's previous or current holder, whichever is nearer.
                                v = p_ch_B.Position - p_ch_A_PreE.Position;
                                float pB_Length_2_PreA = v.Length();
                                v = p_ch_B.Position - p_ch_A.Position;
                                float pB_Length_2_CurA = v.Length();
                                if (ip == 0)
                                    pB_Length_2_PreA = float.MaxValue;

                                if (pB_Length_2_PreA < pB_Length_2_CurA)
                                {
                                    arOutA.Add(ip - 1);
                                    arOutB.Add(sp);
                                    sp++;
                                }
                                else
                                {
                                    arOutA.Add(ip);
                                    arOutB.Add(sp);
                                    ip++;
                                    sp++;
                                }
                            }
                            else
                            {
                                // No usable match on either side, so the shortest diagonal wins.
                                // Example: distances pA to previous B = 1, pA to current B = 2 and
                                // pB to previous A = 3 give the rung (ip, sp - 1). If the B-side
                                // test wins instead, the rung is (ip - 1, sp), and otherwise both
                                // cursors advance.
                                v = p_ch_A.Position - p_ch_B_PreE.Position;
                                float pA_Length_2_PreB = v.Length();
                                v = p_ch_A.Position - p_ch_B.Position;
                                float pA_Length_2_CurB = v.Length();
                                if (sp == 0)
                                    pA_Length_2_PreB = float.MaxValue;

                                v = p_ch_B.Position - p_ch_A_PreE.Position;
                                float pB_Length_2_PreA = v.Length();
                                v = p_ch_B.Position - p_ch_A.Position;
                                float pB_Length_2_CurA = v.Length();
                                if (ip == 0)
                                    pB_Length_2_PreA = float.MaxValue;

                                if (pA_Length_2_PreB < pA_Length_2_CurB && pA_Length_2_PreB < pB_Length_2_PreA)
                                {
                                    arOutA.Add(ip);
                                    arOutB.Add(sp - 1);
                                    ip++;
                                }
                                else if (pB_Length_2_PreA < pB_Length_2_CurA && pB_Length_2_PreA < pA_Length_2_PreB)
                                {
                                    arOutA.Add(ip - 1);
                                    arOutB.Add(sp);
                                    sp++;
                                }
                                else
                                {
                                    arOutA.Add(ip);
                                    arOutB.Add(sp);
                                    ip++;
                                    sp++;
                                }
                            }
                        }

                        // After every rung, a cursor that reached its count is clamped to its last
                        // index and its phase flag is set.
                        if (ip == ar_cphA.Count)
                        {
                            checkOver = true;
                            ip = ar_cphA.Count - 1;
                        }
                        if (sp == ar_cphB.Count)
                        {
                            compA2 = true;
                            sp = ar_cphB.Count - 1;
                        }

                        if (checkOver && compA2)
                            break;
                    }

                    // Staircase clean-up. Row i (never row 0) is flagged when it shares its A
                    // index with the previous row and its B index with the next, or the reverse.
                    // Rows (2,5), (2,6), (3,6) flag the middle row.
                    ArrayList arOutA1 = new ArrayList();
                    ArrayList arOutB1 = new ArrayList();
                    bool[] arFlag1 = new bool[arOutA.Count];

                    for (int i = 0; i < arOutA.Count; i++)
                    {
                        if (i != 0)
                        {
                            int cIA = (int)arOutA[i], cIB = (int)arOutB[i];
                            int pIA = (int)arOutA[(arOutA.Count + i - 1) % arOutA.Count], pIB = (int)arOutB[(arOutA.Count + i - 1) % arOutA.Count];
                            int nIA = (int)arOutA[(i + 1) % arOutA.Count], nIB = (int)arOutB[(i + 1) % arOutA.Count];

                            arFlag1[i] = (cIA == pIA && cIA != nIA && cIB != pIB && cIB == nIB)
                                         || (cIA != pIA && cIA == nIA && cIB == pIB && cIB != nIB);
                        }
                    }

                    for (int i = 0; i < arOutA.Count; i++)
                    {
                        bool f1 = arFlag1[i];
                        bool f2 = arFlag1[i];
                        bool f3 = arFlag1[(arOutA.Count + i - 1) % arOutA.Count];
                        bool f4 = arFlag1[(arOutA.Count + i - 1) % arOutA.Count];
                        bool f5 = arFlag1[(i + 1) % arOutA.Count];
                        bool f6 = arFlag1[(i + 1) % arOutA.Count];

                        // A flagged row is dropped only when neither neighbouring row is flagged;
                        // a flagged row next to another flagged row is kept.
                        if (!(f1 && f2) || f3 || f4 || f5 || f6)
                        {
                            arOutA1.Add(arOutA[i]);
                            arOutB1.Add(arOutB[i]);
                        }
                    }

                    arOutA = arOutA1;
                    arOutB = arOutB1;

                    //
                    Vertex[] ar_VertA = new Vertex[arOutA.Count];
                    Vertex[] ar_VertB = new Vertex[arOutA.Count];

                    Edge[] ar_EdgeA_t = new Edge[arOutA.Count];
                    Edge[] ar_EdgeB_t = new Edge[arOutA.Count];

                    // For each rung this records its A and B result vertices and the rim edges
                    // leading to the next rung's vertices, with wrap. A missing edge throws.
                    for (int i = 0; i < arOutA.Count; i++)
                    {
                        int indexA_T = (int)arOutA[i];
                        int indexB_T = (int)arOutB[i];

                        ModelDesigner.FaceCutPointHolder p_ch_A = (ModelDesigner.FaceCutPointHolder)ar_cphA[indexA_T];
                        ModelDesigner.FaceCutPointHolder p_ch_B = (ModelDesigner.FaceCutPointHolder)ar_cphB[indexB_T];

                        Vertex vertA = ar_VertA[i] = p_ch_A.resultVertex;
                        Vertex vertB = ar_VertB[i] = p_ch_B.resultVertex;

                        //---------end vertex
                        int indexA_T2 = (int)arOutA[(i + 1) % arOutA.Count];
                        int indexB_T2 = (int)arOutB[(i + 1) % arOutA.Count];


                        ModelDesigner.FaceCutPointHolder p_ch_A2 = (ModelDesigner.FaceCutPointHolder)ar_cphA[indexA_T2];
                        ModelDesigner.FaceCutPointHolder p_ch_B2 = (ModelDesigner.FaceCutPointHolder)ar_cphB[indexB_T2];

                        Vertex vertA2 = p_ch_A2.resultVertex;
                        Vertex vertB2 = p_ch_B2.resultVertex;

                        Vertex curA = ar_VertA[i];
                        Vertex curB = ar_VertB[i];

                        // edgeA
                        BaseEdge[] eyas_arEdges = BaseVertex.GetEdgeArray(curA);
                        Edge targetEdgeA = null;
                        foreach (Edge edge in eyas_arEdges)
                        {
                            BaseVertex vertA2_2 = BaseEdge.GetVertA(edge);
                            BaseVertex vertB2_2 = BaseEdge.GetVertB(edge);
                            if (vertA2_2 == vertA2 || vertB2_2 == vertA2)
                            {
                                targetEdgeA = edge;
                                break;
                            }
                        }
                        if (targetEdgeA == null)
                            throw new Exception();

                        // edgeB
                        eyas_arEdges = BaseVertex.GetEdgeArray(curB);
                        Edge targetEdgeB = null;
                        foreach (Edge edge in eyas_arEdges)
                        {
                            BaseVertex vertA2_2 = BaseEdge.GetVertA(edge);
                            BaseVertex vertB2_2 = BaseEdge.GetVertB(edge);
                            if (vertA2_2 == vertB2 || vertB2_2 == vertB2)
                            {
                                targetEdgeB = edge;
                                break;
                            }
                        }
                        if (targetEdgeB == null)
                            throw new Exception();

                        // When the next rung reuses the same vertex, any edge of that vertex
                        // passed the search, so the stored edge is set to null instead.
                        if (curA == vertA2)
                            targetEdgeA = null;
                        if (curB == vertB2)
                            targetEdgeB = null;
                        ar_EdgeA_t[i] = targetEdgeA;
                        ar_EdgeB_t[i] = targetEdgeB;
                    }

                    // fillSegs counts the vertices of one rung, including both rim ends, so it is
                    // always odd: chamferSegs 2 or -2 gives 5, with three new vertices in between.
                    // chamferSegs 0 gives 1, which adds no vertices and no polygons. A positive
                    // value makes a curve and a negative value a straight line.
                    int chamferSegV = Math.Abs(chamferSegs);
                    int fillSegs = 2 * chamferSegV + 1;

                    int numI = arOutA.Count;
                    int numVerts = fillSegs * numI;
                    int numEdges = 2 * (fillSegs * numI);
                    int numPolys = fillSegs * numI;

                    // Capacity in A's component is reserved before anything is added: fillSegs
                    // vertices and polygons per rung, and twice that many edges.
                    bluA.component.ExpandVertexArray(numVerts);
                    bluA.component.ExpandEdgeArray(numEdges);
                    bluA.component.ExpandPolyArray(numPolys);

                    // ar_Verts is the grid: one row per rung, column 0 its A vertex, the last
                    // column its B vertex, and new vertices in between.
                    Vertex[,] ar_Verts = new Vertex[numI, fillSegs];
                    SlimDX.Vector3[,] ar_vecs_p = new SlimDX.Vector3[numI, fillSegs];

                    for (int i = 0; i < numI; i++)
                    {
                        Vertex vertA = ar_VertA[i];
                        Vertex vertB = ar_VertB[i];

                        // Both end positions are read from bluA.component's vertex geometry table,
                        // the same table the new vertices are written to.
                        SlimDX.Vector3 vecA_P = bluA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX;
                        SlimDX.Vector3 vecB_P = bluA.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX;

                        for (int j = 0; j < fillSegs; j++)
                        {
                            Vertex vert;
                            SlimDX.Vector3 vecP;

                            if (j == 0)
                            {
                                vert = vertA;
                                vecP = vecA_P;
                            }
                            else if (j == fillSegs - 1)
                            {
                                vert = vertB;
                                vecP = vecB_P;
                            }
                            else
                            {
                                // The end columns reuse the rim vertices, so only interior columns
                                // create vertices.
                                vert = new Vertex(bluA.component);

                                if (chamferSegs > 0)
                                {
                                    // average normals
                                    SlimDX.Vector3 normalA = (SlimDX.Vector3)ht[vertA];
                                    SlimDX.Vector3 normalB = (SlimDX.Vector3)ht[vertB];

                                    SlimDX.Vector3 normalA0 = BaseVertex.GetAverageNormal(vertA, false);
                                    SlimDX.Vector3 normalB0 = BaseVertex.GetAverageNormal(vertB, false);

                                    // The inner control points sit off each end along the end
                                    // normals, at a distance of tenEA × 2 × chamferRadius.
                                    float catmullFactor = 2f * chamferRadius;

                                    // Use replica of recursiveCurve unit here
                                    float dotA = SlimDX.Vector3.Dot(normalA, normalB);
                                    // tenEA maps the normals' dot product from [-1, 1] linearly
                                    // onto [0.33, 0.43]: opposite normals give 0.33, perpendicular
                                    // 0.38 and parallel 0.43. With chamferRadius 1 and
                                    // perpendicular normals, the control points lie 0.76 from the
                                    // ends.
                                    float tenEA = 0.33f + (dotA + 1.0f) * 0.5f * (0.43f - 0.33f);
                                    // If the vector angle between unCuttedVecA, unCuttedVecB and normalA, normalB
                                    // are very  small, we should use smooth curve here
                                    SlimDX.Vector3 dv1 = My3DUtil.NormalizeVector3(vecB_P - vecA_P);
                                    SlimDX.Vector3 dv2 = My3DUtil.NormalizeVector3(vecA_P - vecB_P);
                                    // When the chord between the ends is nearly perpendicular to
                                    // both vertices' average normals (absolute dot below
                                    // My3DUtil.SnapRangeAngleDot), each end normal may be pulled
                                    // toward the chord.
                                    if (Math.Abs(SlimDX.Vector3.Dot(dv1, normalA0)) < My3DUtil.SnapRangeAngleDot &&
                                        Math.Abs(SlimDX.Vector3.Dot(dv2, normalB0)) < My3DUtil.SnapRangeAngleDot)
                                    {
                                        SlimDX.Vector3 temp1, temp2;
                                        float angleBetween, angleBetween2;

                                        // normalA0 × (dv1 × normalA0) is dv1 with its normalA0
                                        // component removed, so temp1 is the chord direction
                                        // flattened into the plane across normalA0.
                                        temp1 = SlimDX.Vector3.Cross(dv1, normalA0);
                                        temp1 = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(normalA0, temp1));
                                        angleBetween = My3DUtil.GetAngleBetweenTwoVectors(temp1, normalA);

                                        temp2 = SlimDX.Vector3.Cross(dv2, normalB0);
                                        temp2 = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(normalB0, temp2));
                                        angleBetween2 = My3DUtil.GetAngleBetweenTwoVectors(temp2, normalB);

                                        // Only when both flattened chords lie within 45° of their
                                        // normals, each normal becomes the mean of itself and the
                                        // flattened chord scaled by 1/cos of the angle. At 30° the
                                        // scale is about 1.155; at 0° the two vectors coincide and
                                        // the normal is unchanged.
                                        if (angleBetween < Geometry.DegreeToRadian(45f) && angleBetween2 < Geometry.DegreeToRadian(45f))
                                        {
											float t = 1.0f / (float)Math.Cos(angleBetween);
											normalA = 0.5f * (normalA + t * temp1);

											float t2 = 1.0f / (float)Math.Cos(angleBetween2);
											normalB = 0.5f * (normalB + t2 * temp2);
										}
                                    }
                                    // end : check for line similarity only
                                    SlimDX.Vector3[] ar_vec = new SlimDX.Vector3[4];

                                    // Four control points in order: the A end, the A end pushed
                                    // along normalA, the B end pushed along normalB, and the B
                                    // end.
                                    ar_vec[0] = vecA_P;
                                    ar_vec[1] = vecA_P + normalA * tenEA * catmullFactor;
                                    ar_vec[2] = vecB_P + normalB * tenEA * catmullFactor;
                                    ar_vec[3] = vecB_P;
                                    //end
                                    // begin : same as recursive curve unit

                                    float i_p = (float)j / (float)(fillSegs - 1);

                                    SlimDX.Vector3 vec_x = SlimDX.Vector3.Zero;

                                    // i_input 3 makes a cubic. Control point ii is weighted by
                                    // i_const_c / (f(ii) · f(3 - ii)) · t^ii · (1 - t)^(3 - ii),
                                    // where f is CBCurveUnit.GetSequenceMultipy_float.
                                    int i_input = 3;
                                    float i_const_c = CBCurveUnit.GetSequenceMultipy_float(i_input);

                                    for (int ii = 0; ii < (i_input + 1); ii++)
                                    {
                                        float temp_term = i_const_c;
                                        temp_term /= (CBCurveUnit.GetSequenceMultipy_float(ii) * CBCurveUnit.GetSequenceMultipy_float(i_input - ii));
                                        temp_term *= (float)Math.Pow(i_p, ii);
                                        temp_term *= (float)Math.Pow(1 - i_p, i_input - ii);
                                        vec_x += temp_term * ar_vec[ii];

                                    }
                                    vecP = vec_x;
                                    //end : same as recursive curve unit
                                }
                                else
                                {
                                	// Used only for negative chamferSegs: column 2 of 5 lands on
                                	// the midpoint of the straight chord.
                                	float t = (float)j/(float)(fillSegs-1);
                                	vecP = (1f-t)*vecA_P + t*vecB_P;
                                }
                                bluA.component.AddVertexIntoArray(vert);
                                bluA.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = vecP;
                            }
                            // The end columns store the rim vertices themselves, so the strip
                            // shares vertices with the boolean result and is joined to it.
                            ar_Verts[i, j] = vert;
                            ar_vecs_p[i, j] = vecP;
                        }
                    }

                    // Each cell between rung i and the next rung, where the last rung wraps to
                    // rung 0, becomes the quad v0, v1, v3, v2. Interior vertices are new for every
                    // rung, so only the end columns can coincide. A shared B vertex in the last
                    // cell gives the triangle v0, v1, v2, and a shared A vertex in the first cell
                    // gives v0, v1, v3.
                    for (int i = 0; i < numI; i++)
                    {
                        for (int j = 0; j < fillSegs - 1; j++)
                        {
                            Vertex p_v0 = ar_Verts[i, j+0];
                            Vertex p_v1 = ar_Verts[i, j+1];

                            Vertex p_v2 = ar_Verts[(numI + i + 1) % (numI), j+0];
                            Vertex p_v3 = ar_Verts[(numI + i + 1) % (numI), j+1];

                            ArrayList arVert = new ArrayList();
                            if (p_v1 == p_v3)
                            {
                                arVert.Add(p_v0);
                                arVert.Add(p_v1);
                                arVert.Add(p_v2);
                            }
                            else if (p_v0 == p_v2)
                            {
                                arVert.Add(p_v0);
                                arVert.Add(p_v1);
                                arVert.Add(p_v3);
                            }
                            else
                            {
                                arVert.Add(p_v0);
                                arVert.Add(p_v1);
                                arVert.Add(p_v3);
                                arVert.Add(p_v2);
                            }
                            CreatePolygon(arVert);
                        }
                    }
                }
            }

            DateTime ti_8 = DateTime.Now;
            timeSpan = ti_8 - ti;
            ti = ti_8;
            // boolean_MeshOpTime covers grouping and the chamfer strip, or only the bare
            // checkpoint gap when the cutting stage was skipped.
            boolean_MeshOpTime = (int)timeSpan.TotalMilliseconds;

            // A's component is always checked, while B's is checked and given material info only
            // when bCopied is false. Material info is skipped entirely in cut mode.
            CheckBooleanObjectDataIntegrity(bluA.component);
            if (!bCopied)
                CheckBooleanObjectDataIntegrity(bluB.component);

            if (!cut)
            {
                AssingBooleanObbjectAddPolyMaterialInf(bluA.component, arDel_A, ch_B, adpaptComponentAMaterial);
                if (!bCopied)
                    AssingBooleanObbjectAddPolyMaterialInf(bluB.component, arDel_B, ch_A, adpaptComponentAMaterial);
            }
        }
	}
}
