using System;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using DevExpress.XtraBars;
using System.Collections;
using System.Windows.Forms;
using DevExpress.Utils;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    #region Model Designer
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// When rCharactersIn is null, all selected editable mesh characters are processed. The
        /// four detach flags are tested in the order object, objects, component, components, and
        /// the first one set wins; if none is set the copy stays in place. showOptionDlg replaces
        /// all four flags with the dialog's choices. createdCharacters and sourceComponents are
        /// parallel: entry k is a new character and the component it was copied from. The ar_
        /// outputs are parallel to each other, with one entry for each new character matched to a
        /// recorded selection group.
        /// </summary>
        public void DuplicatePolygons_Core_Core(
  ArrayList rCharactersIn,
  bool isForScene,
  bool showOptionDlg,
  bool detachToNewObject,
  bool detachToNewObjects,
  bool detachToNewComponent,
  bool detachToNewComponents,
  bool forAxisDuplicate,
  bool forPolygonCopy,
  out System.Collections.ArrayList createdCharacters,
  out System.Collections.ArrayList sourceComponents,
  out System.Collections.ArrayList borderVerts_polyCopy,
  out bool[] borderBlunts_PolyCopy,
  out int numborderBlunts_PolyCopy,
  out System.Collections.ArrayList ar_chs_PolyCopy,
  out System.Collections.ArrayList ar_borderVerts_polyCopy,
  out System.Collections.ArrayList ar_borderBlunts_PolyCopy,
  out System.Collections.ArrayList ar_numborderBlunts_PolyCopy)
        {
            // These stay outside the loops, so after a run they hold the ring normal of the last
            // character that was oriented from a border.
            Vector3 borderNormal = Vector3.Zero;
            Vector3 worldPositionAverageNormal = Vector3.Zero;

            createdCharacters = new System.Collections.ArrayList();
            sourceComponents = new System.Collections.ArrayList();

            // Holds the component that owns the loop in borderVerts_polyCopy; the duplication pass
            // compares against it to know when to remap that loop onto the copied vertices.
            Component sourceComponentsX;

            sourceComponentsX = null;
            // Every out parameter is assigned here, before the first possible return, so an early
            // exit hands the caller empty lists, a null blunt array and a zero count.
            borderVerts_polyCopy = new System.Collections.ArrayList();
            borderBlunts_PolyCopy = null;
            numborderBlunts_PolyCopy = 0;

            // These four lists grow together, one entry per new character matched to a group; a
            // group without a closed border adds a null border list, a null blunt array and a
            // count of 0, so indices stay aligned.
            ar_chs_PolyCopy = new ArrayList();
            ar_borderVerts_polyCopy = new ArrayList();
            ar_borderBlunts_PolyCopy = new ArrayList();
            ar_numborderBlunts_PolyCopy = new ArrayList();

            // One entry per selection group, kept at the same index in all four lists;
            // allCompBorders and allCompBorderVerts hold null for a group where no closed border
            // was found.
            ArrayList allComps = new ArrayList();
            ArrayList allCompPolys = new ArrayList();

            ArrayList allCompBorders = new ArrayList();
            ArrayList allCompBorderVerts = new ArrayList();

            // The caller's list is used as given and is not copied.
            ArrayList chs = null;
            if (rCharactersIn != null)
            {
                chs = rCharactersIn;
            }
            else
            {
                chs = AllSelectedEditableMeshCharacters;
            }

            ArrayList limitedComponents = new ArrayList();
            CharacterHolder limitedCharacter = null;
            ArrayList allSels_local = new ArrayList();

            ArrayList allSelectedComps;
            ArrayList allcompSelPolys;
            ArrayList allsubComps;
            ArrayList allSels;

            // Polygon-copy pre-pass: it finds the border loops of every selected polygon group and
            // stores them for use after duplication.
            if (forPolygonCopy)
            {
                {
                    // Outside polygon mode the method returns with no message and no change.
                    if (currentObjectMode != ObjectMode.polygon)
                    {
                        return;
                    }
                    ArrayList allSelUnits = new ArrayList();
                    // Collects one chosen border edge loop per group so all of them can be drawn
                    // as temporary edges once the scan ends.
                    ArrayList allBorderVertGroups = new ArrayList();
                    int subGroupsCount = 0;
                    {
                        foreach (CharacterHolder ch in chs)
                        {
                            ArrayList selFaceInfos = Util.SubobjectSelectionUnit.CreateLocalSelectionInfo(this, ch, true, false);
                            foreach (Util.SubobjectSelectionUnit us in selFaceInfos)
                            {
                                allSelUnits.Add(us);
                            }
                            // generalFlag2 marks every polygon that belongs to any selection group
                            // of this unit's component. The check after tracing uses it to find a
                            // polygon that belongs to another group.
                            foreach (Util.SubobjectSelectionUnit us in selFaceInfos)
                            {
                                foreach (Polygon p in us.component.ar_Polys)
                                {
                                    p.generalFlag2 = false;
                                }
                                foreach (Util.SubobjectSelectionGroup g in us.selectionGroups)
                                {
                                    foreach (Polygon p in g.polys_Ini)
                                    {
                                        p.generalFlag2 = true;
                                    }
                                }
                                // For each group, generalFlag1 is set only on that group's
                                // polygons. An edge is a border of the group when its two faces
                                // disagree on generalFlag1.
                                foreach (Util.SubobjectSelectionGroup g in us.selectionGroups)
                                {
                                    subGroupsCount++;
                                    foreach (Polygon p in us.component.ar_Polys)
                                    {
                                        p.generalFlag1 = false;
                                    }
                                    foreach (Polygon p in g.polys_Ini)
                                    {
                                        p.generalFlag1 = true;
                                    }
                                    foreach (Edge e in us.component.ar_Edges)
                                    {
                                        e.generalFlag = false; //至关重要，以前的公用变量残留会影响新的操作
                                    }
                                    {
                                        //find the border 找到边缘
                                        ArrayList allBorderVertGroup = new ArrayList();
                                        ArrayList allBorderVertGroup_SmoothGroupVerts = new ArrayList();
                                        bool borderFound = true;
                                        // Each round traces at most one loop and flags its edges,
                                        // so the next round starts from an edge not yet walked.
                                        // The loop ends when no unflagged border edge is left.
                                        while (true)
                                        {
                                            ArrayList borderVerts = new ArrayList();
                                            ArrayList smoothGropVerts = new ArrayList();
                                            borderFound = true;
                                            Edge lineStartEdge = null;
                                            // Inner borders are tried first: edges whose two faces
                                            // disagree on generalFlag1. The break leaves only the
                                            // edge loop, so a later polygon can still replace the
                                            // start edge; any unflagged border edge works as a
                                            // start.
                                            foreach (Polygon p in g.polys_Ini)
                                            {
                                                foreach (Edge e in p.GetEdgeArray())
                                                {
                                                    if (!e.generalFlag)
                                                    {
                                                        Polygon pa = e.GetPolyA();
                                                        Polygon pb = e.GetPolyB();
                                                        if (pa != null && pb != null && pa.generalFlag1 != pb.generalFlag1)
                                                        {
                                                            lineStartEdge = e;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            // Open mesh edges, which have one face and that face
                                            // in the group, are used as starts only once no inner
                                            // border edge is left.
                                            if (lineStartEdge == null)
                                            {
                                                foreach (Polygon p in g.polys_Ini)
                                                {
                                                    foreach (Edge e in p.GetEdgeArray())
                                                    {
                                                        if (!e.generalFlag)
                                                        {
                                                            Polygon pa = e.GetPolyA();
                                                            Polygon pb = e.GetPolyB();
                                                            if ((pa != null && pa.generalFlag1 && pb == null) || (pb != null && pb.generalFlag1 && pa == null))
                                                            {
                                                                lineStartEdge = e;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (lineStartEdge == null)
                                            {
                                                break;
                                            }
                                            {
                                                // The walk starts at vertex A of the start edge and
                                                // moves to B. vertThFisrt is kept to detect when the
                                                // walk reaches its starting point again, and
                                                // smoothGropVerts records the vertices in walk
                                                // order.
                                                BaseVertex startVert = lineStartEdge.GetVertA();
                                                BaseVertex vertNow = lineStartEdge.GetVertB();
                                                BaseVertex vertThFisrt = startVert;
                                                smoothGropVerts.Add(startVert);
                                                while (true)
                                                {
                                                    smoothGropVerts.Add(vertNow);
                                                    borderVerts.Add(lineStartEdge);
                                                    lineStartEdge.generalFlag = true;
                                                    // Candidate next edges at the current vertex are its
                                                    // other edges that are also borders of this group,
                                                    // either two-faced edges whose faces differ or
                                                    // one-faced edges whose face is in the group.
                                                    BaseEdge[] nextEdgeArray = vertNow.GetEdgeArray();
                                                    ArrayList nextEdgeCollection = new ArrayList();
                                                    int edgeInSelectionZone = 0;
                                                    foreach (Edge nextEdge in nextEdgeArray)
                                                    {
                                                        if (nextEdge != lineStartEdge)
                                                        {
                                                            Polygon pa = nextEdge.GetPolyA();
                                                            Polygon pb = nextEdge.GetPolyB();
                                                            if (pa != null && pb != null)
                                                            {
                                                                if (pa.generalFlag1 != pb.generalFlag1)
                                                                {
                                                                    edgeInSelectionZone++;
                                                                    nextEdgeCollection.Add(nextEdge);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                Polygon pt = (pa == null ? pb : pa);
                                                                if (pt.generalFlag1) edgeInSelectionZone++;
                                                                if (pt.generalFlag1) nextEdgeCollection.Add(nextEdge);
                                                            }
                                                        }
                                                    }
                                                    Edge theRightNextEdge = null;
                                                    // The walk continues only when exactly one candidate
                                                    // exists and it has not been walked yet. A vertex
                                                    // where two border runs meet gives two or more
                                                    // candidates and the loop is given up.
                                                    if ((nextEdgeCollection.Count == 1) && (edgeInSelectionZone == 1))
                                                    {
                                                        if (!((Edge)nextEdgeCollection[0]).generalFlag)
                                                        {
                                                            theRightNextEdge = (Edge)nextEdgeCollection[0];
                                                        }
                                                    }
                                                    // A failed walk keeps generalFlag on the edges it
                                                    // already took, so later rounds do not start there
                                                    // again, and the partial loop is dropped because
                                                    // borderFound is false.
                                                    if (theRightNextEdge == null)
                                                    {
                                                        //不成功
                                                        borderFound = false;
                                                        break;
                                                    }
                                                    {
                                                        BaseVertex v1 = theRightNextEdge.GetVertA();
                                                        BaseVertex v2 = theRightNextEdge.GetVertB();
                                                        // Example: for a triangle A, B, C the vertex list
                                                        // becomes A, B, C and the edge list AB, BC, CA. The
                                                        // closing edge CA is added, but A is not added a
                                                        // second time, so the loop has one vertex per edge.
                                                        if (v1 == vertThFisrt || v2 == vertThFisrt)
                                                        {
                                                            //闭合
                                                            borderVerts.Add(theRightNextEdge);
                                                            theRightNextEdge.generalFlag = true;
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            lineStartEdge = theRightNextEdge;
                                                            startVert = vertNow;
                                                            // The far end of the accepted edge becomes the
                                                            // current vertex, taking whichever endpoint is not
                                                            // the vertex just reached.
                                                            vertNow = (v1 != vertNow ? v1 : v2);
                                                        }
                                                    }
                                                }
                                                {
                                                    //成功
                                                    if (borderFound)
                                                    {
                                                        // Only complete, non-empty loops are kept, and the
                                                        // edge list and vertex list are added together so
                                                        // they share an index.
                                                        if (borderVerts.Count > 0)
                                                        {
                                                            allBorderVertGroup.Add(borderVerts);
                                                            allBorderVertGroup_SmoothGroupVerts.Add(smoothGropVerts);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // With no closed border, for example a group that covers a
                                        // whole closed surface, the group is still recorded with
                                        // null borders. The continue skips validation, loop choice
                                        // and highlighting for this group, and it clears
                                        // borderVerts_polyCopy.
                                        if (allBorderVertGroup.Count == 0)
                                        {
                                            allSels_local = null;
                                            borderVerts_polyCopy = null;
                                            sourceComponentsX = us.component;
                                            allCompBorderVerts.Add(null);
                                            allCompPolys.Add(g.polys_Ini);
                                            allCompBorders.Add(null);
                                            allComps.Add(us.component);
                                            continue;
                                        }
                                        else
                                        {
                                            {
                                                // The vertex list at the same index as this edge
                                                // list is looked up by IndexOf, which relies on the
                                                // two lists being built in step.
                                                foreach (ArrayList l1 in allBorderVertGroup)
                                                {
                                                    ArrayList l2 = allBorderVertGroup_SmoothGroupVerts[allBorderVertGroup.IndexOf(l1)] as ArrayList;
                                                    foreach (Vertex v in l2)
                                                    {
                                                        // A polygon around a border vertex, reached through
                                                        // smooth groups, that is in another group but not in
                                                        // this one shows that two selected groups meet. The
                                                        // command draws the offending loop and returns
                                                        // before anything is duplicated or any undo key is
                                                        // opened.
                                                        foreach (Polygon p in v.GetAllPolysFromSmoothGroups())
                                                        {
                                                            if (!p.generalFlag1 && p.generalFlag2)
                                                            {
                                                                //error polygons are partially selected. not supported.
                                                                graphicWindow.myMessageBox.Show("Invalid polygon selection found. Command stopped.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                                {
                                                                    streamLineEngine.SetRenderTemporaryEdges(l1);
                                                                }
                                                                return;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        {
                                            // A loop that contains the edge held in
                                            // prevPointSelectedEdge is preferred. The first such
                                            // loop is recorded for the group, and the search
                                            // stops.
                                            bool topology = false;
                                            {
                                                for (int iq = 0; iq < allBorderVertGroup.Count; iq++)
                                                {
                                                    ArrayList ex = (ArrayList)allBorderVertGroup[iq];
                                                    ArrayList exsmooth = (ArrayList)allBorderVertGroup_SmoothGroupVerts[iq];
                                                    foreach (Edge l in ex)
                                                    {
                                                        if (l == prevPointSelectedEdge)
                                                        {

                                                            topology = true;
                                                            allSels_local = ex;
                                                            borderVerts_polyCopy = exsmooth;
                                                            sourceComponentsX = us.component;
                                                            allCompBorderVerts.Add(exsmooth);
                                                            allCompPolys.Add(g.polys_Ini);
                                                            allCompBorders.Add(ex);
                                                            allComps.Add(us.component);
                                                            break;
                                                        }
                                                    }
                                                    if (topology)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                            if (!topology)
                                            {
                                                {
                                                    // Otherwise the loop with the longest perimeter
                                                    // wins, measured on local vertex positions, with the
                                                    // modulo closing the ring back to its first vertex.
                                                    // Totals only grow, so comparing the running total
                                                    // picks the same loop as comparing full perimeters:
                                                    // loops of length 4 and 6 give largestID 1. A tie
                                                    // keeps the earlier loop.
                                                    float largest = 0;
                                                    int largestID = -1;
                                                    for (int iq = 0; iq < allBorderVertGroup.Count; iq++)
                                                    {
                                                        ArrayList exsmooth = (ArrayList)allBorderVertGroup_SmoothGroupVerts[iq];
                                                        float totallength = 0;
                                                        for (int ir = 0; ir < exsmooth.Count; ir++)
                                                        {
                                                            Vertex v1 = (Vertex)exsmooth[ir];
                                                            Vertex v2 = (Vertex)exsmooth[(ir + 1) % exsmooth.Count];
                                                            Vector3 p1 = us.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
                                                            Vector3 p2 = us.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX;
                                                            totallength += (p2 - p1).Length();
                                                            if (largest < totallength)
                                                            {
                                                                largest = totallength;
                                                                largestID = iq;
                                                            }
                                                        }
                                                    }
                                                    if (largestID > -1)
                                                    {
                                                        allSels_local = (ArrayList)allBorderVertGroup[largestID];
                                                        borderVerts_polyCopy = (ArrayList)allBorderVertGroup_SmoothGroupVerts[largestID];
                                                        sourceComponentsX = us.component;
                                                        allCompBorderVerts.Add(allBorderVertGroup_SmoothGroupVerts[largestID]);
                                                        allCompPolys.Add(g.polys_Ini);
                                                        allCompBorders.Add(allBorderVertGroup[largestID]);
                                                        allComps.Add(us.component);
                                                    }
                                                }
                                            }
                                            // Holds the edge loop chosen for this group; the
                                            // pre-pass draws these loops once the scan is done.
                                            allBorderVertGroups.Add(allSels_local);
                                        }
                                    }

                                }
                            }
                        }
                    }
                    // subGroupsCount counts every group visited, including groups that had no
                    // closed border.
                    if (subGroupsCount == 0)
                    {
                        graphicWindow.myMessageBox.Show("No polygon selection detected.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    else
                    {
                        // More than 100 patches ask for confirmation; any answer other than Yes
                        // returns before any change is made.
                        if (subGroupsCount > 100)
                        {
                            if (graphicWindow.myMessageBox.Show(subGroupsCount.ToString() + " polygon patches detected. Do you want to continue?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            {
                                return;
                            }

                        }
                        {
                            if (allBorderVertGroups.Count > 0)
                            {
                                streamLineEngine.SetRenderTemporaryEdges_Group(allBorderVertGroups);
                            }
                        }

                    }

                }
            }

            // Main pass. Each character that has a qualifying component adds one entry to each of
            // these four lists, at the index it gets in limitedComponents.
            allSelectedComps = new ArrayList();
            allcompSelPolys = new ArrayList();
            allsubComps = new ArrayList();
            allSels = new ArrayList();


            // One entry per duplicated component. The index arrays stay null when the copy is kept
            // in place, and are filled when the copy is detached so the copies can be removed from
            // the source after they are moved out.
            ArrayList allchsDuplicationsComps = new ArrayList();
            ArrayList allchsDuplicationsPolyIndices = new ArrayList();
            ArrayList allchsDuplicationsEdgeIndices = new ArrayList();
            ArrayList allchsDuplicationsVertIndices = new ArrayList();

            // Becomes the lowest subdivision level among the selected components, clamped to the
            // range 0 to 4, and is used later to subdivide new characters.
            int maxSubdivisionLevel = int.MaxValue;

            foreach (CharacterHolder ch in chs)
            {
                if (limitedCharacter == null || ch == limitedCharacter)
                {

                    ArrayList allSelecetedCompsX = new ArrayList();
                    ArrayList allcompSelPolysX = new ArrayList();
                    ArrayList allSelsX = new ArrayList();
                    ArrayList allsubComp = new ArrayList();

                    foreach (Component c in ch.components)
                    {
                        if (!c.Disabled)
                        {
                            Component acc = c;
                            // A subdivided component is handled through its base mesh, so
                            // selection and duplication act on the editable cage.
                            if (acc.Subdivided)
                            { acc = acc.baseMeshComponent; }

                            if (acc.ar_Polys.Length > 0)
                            {
                                ArrayList sel_Polys = new ArrayList();

                                ArrayList selPolys = new ArrayList();
                                // Vertex flags are cleared first, then set on every vertex of a
                                // selected polygon. sel_Polys then receives those vertices once
                                // each, not polygons.
                                foreach (Vertex vv in acc.ar_Vertexs)
                                {
                                    vv.generalFlag = false;
                                }

                                foreach (Polygon p in acc.ar_Polys)
                                {
                                    if (p.selected)
                                    {
                                        selPolys.Add(p);
                                        foreach (Vertex vv in p.GetVertexArray())
                                        {
                                            vv.generalFlag = true;
                                        }
                                    }
                                }

                                {
                                    foreach (Vertex v in acc.ar_Vertexs)
                                    {
                                        if (v.generalFlag)
                                        {
                                            sel_Polys.Add(v);
                                        }
                                    }
                                }
                                // A component qualifies when it has at least one selected polygon
                                // and fewer than 100000 of them. A larger selection skips the
                                // component without a message.
                                if (sel_Polys.Count > 0 && selPolys.Count < 100000)
                                {
                                    allSelecetedCompsX.Add(acc);
                                    if (maxSubdivisionLevel > acc.subdivisionLevel)
                                    {
                                        maxSubdivisionLevel = acc.subdivisionLevel;
                                    }
                                    allSelsX.Add(selPolys);
                                    // The polygons passed to the undo key are every polygon that
                                    // touches a selected vertex through its smooth groups. This
                                    // covers the selection and the ring of faces around it that
                                    // duplication can change.
                                    foreach (Polygon p in acc.ar_Polys)
                                    {
                                        p.generalFlag = false;
                                    }
                                    foreach (Vertex v in sel_Polys)
                                    {
                                        foreach (Polygon p in v.GetAllPolysFromSmoothGroups())
                                        {//在面循环内部不应该更改选择状态
                                            p.generalFlag = true;
                                        }
                                    }

                                    {
                                        ArrayList allPolysInside = new ArrayList();
                                        allcompSelPolysX.Add(allPolysInside);
                                        foreach (Polygon p in acc.ar_Polys)
                                        {
                                            if (p.generalFlag)
                                            {
                                                allPolysInside.Add(p);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                    // Only characters with a qualifying component join limitedComponents. The
                    // clamp acts on the running minimum, so the final level stays in the range 0
                    // to 4.
                    if (allSelecetedCompsX.Count > 0)
                    {
                        limitedComponents.Add(ch);
                        if (maxSubdivisionLevel > 4)
                        { maxSubdivisionLevel = 4; }
                        if (maxSubdivisionLevel < 0)
                        { maxSubdivisionLevel = 0; }

                        allSelectedComps.Add(allSelecetedCompsX);
                        allcompSelPolys.Add(allcompSelPolysX);
                        allsubComps.Add(allsubComp);
                        allSels.Add(allSelsX);

                    }
                }
            }
            // If no character has a qualifying selection, the method ends without a message and
            // without opening an undo key.
            if (limitedComponents.Count > 0)
            {
                bool createNewObject = false;
                bool createNewObjects = false;
                bool createNewComponent = false;
                bool createNewComponents = false;
                {
                    // Cancelling the dialog returns before the cursor, rendering or undo state are
                    // changed.
                    if (showOptionDlg)
                    {
                        PolygonDetachOptions dlg = new PolygonDetachOptions("  Polygon Duplicate Option", graphicWindow, null, this.meshHierarchyModeUIHidden);
                        if (DialogResult.OK != graphicWindow.ShowDialog(dlg))
                        {
                            return;
                        }
                        detachToNewObject = dlg.BreakIntoOneObject;
                        detachToNewObjects = dlg.BreakIntoObjects;
                        detachToNewComponent = dlg.BreakIntoOneComponent;
                        detachToNewComponents = dlg.BreakIntoComponents;
                    }
                    // Exactly one create mode is set, following the priority order. When no flag
                    // is set all four stay false and the copies stay in place, selected, inside
                    // their components.
                    if (detachToNewObject)
                    {
                        createNewObject = true; createNewObjects = false; createNewComponent = false; createNewComponents = false;
                    }
                    else if (detachToNewObjects)
                    {
                        createNewObject = false; createNewObjects = true; createNewComponent = false; createNewComponents = false;
                    }
                    else if (detachToNewComponent)
                    {
                        createNewObject = false; createNewObjects = false; createNewComponent = true; createNewComponents = false;
                    }
                    else if (detachToNewComponents)
                    {
                        createNewObject = false; createNewObjects = false; createNewComponent = false; createNewComponents = true;
                    }
                }

                // The previous cursor is restored at the end. Axis duplicates keep both the cursor
                // and renderBlocked unchanged, which matches their early return inside the try,
                // since that return also skips the restore lines.
                Cursor tmpCur = mainForm.Cursor;
                if (!forAxisDuplicate)
                {
                    mainForm.Cursor = Cursors.WaitCursor;
                }

                // The temporary undo key is opened before any mesh change. It is confirmed after a
                // successful run or recovered in the catch block. Clearing of vertex symmetry info
                // is suppressed for the detach modes but never for axis duplicates.
                if (isForScene)
                {
                    UndoRedoManager.UndoRedoFlags rf =
                        new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                    rf.vertexSymmetryInfoClearingSuppressed = (createNewObjects | createNewObject | createNewComponents | createNewComponent);

                    if (forAxisDuplicate)
                    {
                        rf.vertexSymmetryInfoClearingSuppressed = false;
                    }
                    // Both component modes use the detach-to-component key. Every other case,
                    // including object modes and in-place copies, uses the polygon detach key with
                    // the same lists.
                    if (createNewObject)
                    {
                        undoRedoManager.CreateTemperaryPolygonDetachKey("Duplicate polygons", limitedComponents, allSelectedComps, allcompSelPolys, rf);
                    }
                    else if (createNewObjects && !forAxisDuplicate)
                    {
                        undoRedoManager.CreateTemperaryPolygonDetachKey("Duplicate polygons", limitedComponents, allSelectedComps, allcompSelPolys, rf);
                    }
                    else if (createNewComponent)
                    {
                        undoRedoManager.CreateTemperaryPolygonDetachToComponentKey("Duplicate polygons to mesh", limitedComponents, allSelectedComps, allcompSelPolys, rf);
                    }
                    else if (createNewComponents)
                    {
                        undoRedoManager.CreateTemperaryPolygonDetachToComponentKey("Duplicate polygons to meshes", limitedComponents, allSelectedComps, allcompSelPolys, rf);
                    }
                    else
                    {
                        undoRedoManager.CreateTemperaryPolygonDetachKey("Duplicate polygons", limitedComponents, allSelectedComps, allcompSelPolys, rf);
                    }
                }

                // The vertex smooth-group normals of every selected component are recorded before
                // editing. Later steps apply these records to the changed components, and the
                // lines after the try clear them.
                foreach (ArrayList l in allSelectedComps)
                {
                    BaseComponent.RecordVertexSmoothGroupInfoRecord(l);
                }

                if (!forAxisDuplicate)
                {
                    graphicWindow.renderBlocked = true;
                }

                try
                {
                    Hashtable preCreaseMap = null;
                    ArrayList preCreaseGroups = null;

                    // A snapshot of crease groups is taken by index only when one source character
                    // is detached into new characters. The new characters then remap their edges'
                    // crease group numbers against this snapshot.
                    if (limitedComponents.Count == 1 &&
                        (createNewObject | createNewObjects))
                    {
                        BaseCharacterHolder limitedChOnlyOne = (BaseCharacterHolder)limitedComponents[0];
                        if (limitedChOnlyOne.edgeSubdCreaseGroups.Count > 0)
                        {
                            preCreaseMap = new Hashtable();
                            for (int i = 0; i < limitedChOnlyOne.edgeSubdCreaseGroups.Count; i++)
                            {
                                preCreaseMap[i] = limitedChOnlyOne.edgeSubdCreaseGroups[i];
                            }
                            preCreaseGroups = limitedChOnlyOne.edgeSubdCreaseGroups;
                        }
                    }


                    // allsubPolygon holds, per character, the base mesh components that exist
                    // before duplication. The last step compares against it to find components
                    // created during this run.
                    ArrayList allsubOldDuplicatdComponentToBeRemoved = new ArrayList();
                    ArrayList allsubPolygon = new ArrayList();
                    for (int i = 0; i < limitedComponents.Count; i++)
                    {
                        CharacterHolder ch = (CharacterHolder)limitedComponents[i];
                        ArrayList csubSubPolygon = new ArrayList();
                        allsubPolygon.Add(csubSubPolygon);
                        foreach (Component c in ch.components)
                        {
                            csubSubPolygon.Add(c.baseMeshComponent);
                        }
                    }

                    ArrayList allChsAddObject = new ArrayList();
                    ArrayList allsubsels = new ArrayList();


                    {
                        for (int i = 0; i < limitedComponents.Count; i++)
                        {
                            ArrayList allCompAtCharacter = (ArrayList)allSelectedComps[i];
                            ArrayList allsubCompXXX = (ArrayList)allsubComps[i];
                            ArrayList allSelsAtCharacter = (ArrayList)allSels[i];
                            ArrayList csubsel = new ArrayList();
                            allsubsels.Add(csubsel);
                            ArrayList csubToBeRemoved = new ArrayList();
                            allsubOldDuplicatdComponentToBeRemoved.Add(csubToBeRemoved);
                            for (int j = 0; j < allCompAtCharacter.Count; j++)
                            {
                                Component c = (Component)allCompAtCharacter[j];
                                ArrayList sels = (ArrayList)allSelsAtCharacter[j];
                                ArrayList polyLocalPoss1;
                                ArrayList edgeLocalPoss1;
                                ArrayList vertLocalPoss1;
                                Hashtable orignal2Local_Poly;
                                Hashtable orignal2Local_Edge;
                                Hashtable orignal2Local_Vert;
                                // The copies are made inside c. The out lists hold the new
                                // polygons, edges and vertices, and the Hashtables map each
                                // original element to its copy.
                                Util.DuplicatePolygons(c, sels, false, out polyLocalPoss1, out edgeLocalPoss1, out vertLocalPoss1, out orignal2Local_Poly, out orignal2Local_Edge, out orignal2Local_Vert);

                                int[] cvert = null;
                                int[] cedge = null;
                                int[] cpoly = null;

                                // The originals are deselected unless this is an axis duplicate,
                                // in which case the source selection is left as it was.
                                if (!forAxisDuplicate)
                                {
                                    //original polygon's selection change
                                    foreach (Polygon po in c.ar_Polys)
                                    {
                                        po.selected = false;
                                    }
                                }
                                // In place, the copies are selected and kept. Their index arrays
                                // stay null, so the removal pass leaves them in the component.
                                if (!createNewObjects && !createNewObject
                                    && !createNewComponents && !createNewComponent
                                    )
                                {
                                    foreach (Polygon po in polyLocalPoss1)
                                    {
                                        po.selected = true;
                                    }
                                }
                                else
                                {

                                    // When detaching, csubsel collects this character's copies for
                                    // grouping into pieces. The index arrays record where the
                                    // copies sit so they can be deleted from the source after
                                    // being moved out.
                                    foreach (Polygon p in polyLocalPoss1)
                                    {
                                        csubsel.Add(p);
                                    }
                                    csubToBeRemoved.Add(polyLocalPoss1);

                                    // For axis, single-object and single-component modes,
                                    // allsubComps gets one list of copies per component, added in
                                    // the same order as allCompAtCharacter. The grouping step
                                    // reads it by the component index j.
                                    if (forAxisDuplicate | createNewObject | createNewComponent)
                                    {
                                        ArrayList csubpolyToBeRemoved = new ArrayList();
                                        allsubCompXXX.Add((csubpolyToBeRemoved));
                                        foreach (Polygon pc in polyLocalPoss1)
                                        {
                                            csubpolyToBeRemoved.Add(pc);
                                        }
                                    }
                                    {
                                        cvert = new int[vertLocalPoss1.Count];
                                        for (int cii = 0; cii < vertLocalPoss1.Count; cii++)
                                        {
                                            cvert[cii] = ((Vertex)vertLocalPoss1[cii]).vertexIndexInArray;
                                        }
                                        cedge = new int[edgeLocalPoss1.Count];
                                        for (int cii = 0; cii < edgeLocalPoss1.Count; cii++)
                                        {
                                            cedge[cii] = ((Edge)edgeLocalPoss1[cii]).edgeIndexInArray;
                                        }

                                        cpoly = new int[polyLocalPoss1.Count];
                                        for (int cii = 0; cii < polyLocalPoss1.Count; cii++)
                                        {
                                            cpoly[cii] = ((Polygon)polyLocalPoss1[cii]).polyIndexInArray;
                                        }

                                    }

                                }
                                allchsDuplicationsComps.Add(c);
                                allchsDuplicationsVertIndices.Add(cvert);
                                allchsDuplicationsEdgeIndices.Add(cedge);
                                allchsDuplicationsPolyIndices.Add(cpoly);

                                if (!forAxisDuplicate)
                                {
                                    changeFlags.selectionChanged = true;
                                }

                                // Each copied vertex takes the hidden state of its original.
                                foreach (Vertex v in orignal2Local_Vert.Keys)
                                {
                                    (orignal2Local_Vert[v] as Vertex).selfHidden = v.selfHidden;
                                }
                                // The border loop and each group's polygons and vertices are
                                // remapped onto the copies, so later steps work on the duplicate
                                // geometry and not on the source. Example: a group of polygons P1,
                                // P2 in c becomes the copies of P1 and P2.
                                if (forPolygonCopy)
                                {
                                    if (sourceComponentsX == c && borderVerts_polyCopy != null)
                                    {
                                        ArrayList borderVerts_polyCopy_tmp = new ArrayList();
                                        foreach (Vertex v in borderVerts_polyCopy)
                                        {
                                            Vertex vNew = (Vertex)orignal2Local_Vert[v];
                                            borderVerts_polyCopy_tmp.Add(vNew);
                                        }
                                        borderVerts_polyCopy = borderVerts_polyCopy_tmp;
                                    }

                                    for (int i1 = 0; i1 < allCompPolys.Count; i1++)
                                    {
                                        if (c == (Component)allComps[i1])
                                        {
                                            ArrayList selectedPolys = (ArrayList)allCompPolys[i1];

                                            ArrayList uu1 = new ArrayList();

                                            foreach (Polygon p in selectedPolys)
                                            {
                                                uu1.Add(orignal2Local_Poly[p]);
                                            }
                                            allCompPolys[i1] = uu1;

                                            ArrayList bord = (ArrayList)allCompBorderVerts[i1];
                                            if (bord != null)
                                            {
                                                ArrayList al_a1 = new ArrayList();
                                                foreach (Vertex v in bord)
                                                {
                                                    Vertex v1 = (Vertex)orignal2Local_Vert[v];
                                                    al_a1.Add(v1);
                                                }
                                                allCompBorderVerts[i1] = al_a1;
                                            }

                                        }

                                    }
                                }



                            }

                        }
                    }
                    // noisolatedCC becomes the current character once new characters are added to
                    // the scene.
                    CharacterHolder noisolatedCC = null;
                    if ((createNewObjects || createNewObject | createNewComponents | createNewComponent))
                    {
                        // existNames grows with each new name, so two pieces from one source get
                        // different unique names.
                        ArrayList existNames = AllExitingCharacterNames;


                        for (int i = 0; i < limitedComponents.Count; i++)
                        {
                            CharacterHolder ch = (CharacterHolder)limitedComponents[i];
                            ArrayList allCompAtCharacter = (ArrayList)allSelectedComps[i];
                            ArrayList allCompPolysAtCharacter = (ArrayList)allsubComps[i];
                            ArrayList allcomSel = (ArrayList)allsubsels[i];

                            // Marking every copy lets the flood fill below visit each copy once;
                            // it clears each mark as the polygon joins a piece.
                            foreach (Polygon p in allcomSel)
                            {
                                p.generalFlag = true;
                            }
                            {
                                ArrayList allselPP = new ArrayList();

                                {
                                    ArrayList allselPPX = new ArrayList();
                                    // Axis duplicates make one piece per selected component,
                                    // holding that component's copies.
                                    if (forAxisDuplicate)
                                    {
                                        for (int j = 0; j < allCompAtCharacter.Count; j++)
                                        {
                                            Component c = (Component)allCompAtCharacter[j];
                                            ArrayList sels = (ArrayList)allCompPolysAtCharacter[j];
                                            ArrayList pl = new ArrayList();
                                            allselPP.Add(pl);
                                            allselPPX.Add(c);

                                            foreach (Polygon p in sels)
                                            {
                                                pl.Add(p);
                                            }
                                        }
                                    }
                                    else if (createNewObject | createNewComponent)
                                    {
                                        ArrayList idSel1 = new ArrayList();

                                        for (int j = 0; j < allCompAtCharacter.Count; j++)
                                        {
                                            ArrayList sels = (ArrayList)allCompPolysAtCharacter[j];

                                            foreach (Polygon p in sels)
                                            {
                                                idSel1.Add(p);
                                            }
                                        }

                                        if (idSel1.Count > 0)
                                        {
                                            allselPP.Add(idSel1);
                                            allselPPX.Add(((Component)allCompAtCharacter[0]));

                                        }
                                    }
                                    else
                                    {
                                        // The remaining modes split the copies into connected
                                        // pieces. Each still-marked polygon starts a breadth-first
                                        // fill over polygons that share a vertex through smooth
                                        // groups. Example: two separate quads A and B; A starts
                                        // piece 1 and finds no marked neighbour, then B, still
                                        // marked, starts piece 2.
                                        foreach (Polygon p in allcomSel)
                                        {
                                            if (p.generalFlag)
                                            {
                                                ArrayList selectedThisTime = new ArrayList();
                                                allselPP.Add(selectedThisTime);
                                                allselPPX.Add(p.component);

                                                ArrayList selectedThisTime1 = new ArrayList();
                                                ArrayList writeList = new ArrayList();
                                                writeList.Add(p);
                                                while (writeList.Count > 0)
                                                {
                                                    foreach (Polygon p1 in writeList)
                                                    {
                                                        selectedThisTime.Add(p1);
                                                        // Clearing generalFlag when a polygon joins the
                                                        // piece keeps it out of later frontiers, so the fill
                                                        // ends.
                                                        p1.generalFlag = false;
                                                    }
                                                    selectedThisTime1.Clear();
                                                    {
                                                        foreach (Polygon p1 in writeList)
                                                        {
                                                            ArrayList selectedThisTime2 = new ArrayList();
                                                            BaseVertex[] verts = p1.GetVertexArray();
                                                            foreach (Vertex v1 in verts)
                                                            {

                                                                // Setting generalFlag1 on all neighbours and then
                                                                // clearing it on first visit adds a polygon reached
                                                                // through several vertices of p1 only once.
                                                                foreach (Polygon p2 in v1.GetAllPolysFromSmoothGroups())
                                                                {
                                                                    p2.generalFlag1 = true;
                                                                }
                                                            }

                                                            foreach (Vertex v1 in verts)
                                                            {

                                                                foreach (Polygon p2 in v1.GetAllPolysFromSmoothGroups())
                                                                {
                                                                    if (p2.generalFlag1)
                                                                    {
                                                                        if (p2.generalFlag)
                                                                        {
                                                                            selectedThisTime2.Add(p2);
                                                                        }
                                                                        p2.generalFlag1 = false;
                                                                    }
                                                                }
                                                            }
                                                            selectedThisTime1.Add(selectedThisTime2);
                                                        }
                                                        writeList.Clear();
                                                        // The same mark-then-clear step removes polygons
                                                        // found from more than one frontier polygon, so each
                                                        // enters the next frontier once. All generalFlag1
                                                        // marks it sets are cleared again.
                                                        foreach (ArrayList a1 in selectedThisTime1)
                                                        {
                                                            foreach (Polygon p1 in a1)
                                                            {
                                                                p1.generalFlag1 = true;
                                                            }
                                                        }
                                                        foreach (ArrayList a1 in selectedThisTime1)
                                                        {
                                                            foreach (Polygon p1 in a1)
                                                            {
                                                                if (p1.generalFlag1)
                                                                {
                                                                    writeList.Add(p1);
                                                                    p1.generalFlag1 = false;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Each piece becomes one new character, or one new component
                                    // with its own frame.
                                    for (int j = 0; j < allselPP.Count; j++)
                                    {
                                        ArrayList allPolys = (ArrayList)allselPP[j];
                                        Component c = (Component)allselPPX[j];

                                        FrameDerived cframe = null;

                                        ArrayList allselectsPs = new ArrayList();
                                        ArrayList allselectsEs = new ArrayList();
                                        Vector3 allPointsPosition = Vector3.Zero;
                                        Vector3 worldAverageNormal = Vector3.Zero;
                                        // For polygon copy the world-space face normals are
                                        // summed. The sum is only used to choose which way the
                                        // border ring's normal points.
                                        foreach (Polygon p in allPolys)
                                        {
                                            if (forPolygonCopy)
                                            {
                                                worldAverageNormal =
                                                    worldAverageNormal + Vector3.TransformNormal(p.GetAverageNormal(), p.component.frame.CombinedTransformationMatrix);
                                            }

                                            // Marking and then collecting on first sight gives
                                            // unique vertices and edges. Example: two quads
                                            // sharing an edge list 8 vertex uses but give 6
                                            // vertices and 7 edges.
                                            foreach (Vertex v in p.GetVertexArray())
                                            {
                                                v.generalFlag = true;
                                            }
                                            foreach (Edge e in p.GetEdgeArray())
                                            {
                                                e.generalFlag = true;
                                            }

                                        }

                                        foreach (Polygon p in allPolys)
                                        {
                                            foreach (Vertex v in p.GetVertexArray())
                                            {
                                                if (v.generalFlag)
                                                {
                                                    v.generalFlag = false;
                                                    allselectsPs.Add(v);
                                                    allPointsPosition +=
                                                        Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, v.component.frame.CombinedTransformationMatrix);
                                                }
                                            }
                                            foreach (Edge e in p.GetEdgeArray())
                                            {
                                                if (e.generalFlag)
                                                {
                                                    e.generalFlag = false;
                                                    allselectsEs.Add(e);
                                                }
                                            }
                                        }
                                        // allPointsPosition becomes the mean world position of the
                                        // piece's unique vertices, which places the new holder.
                                        allPointsPosition *= 1.0f / allselectsPs.Count;

                                        {
                                            Component isolatedC = null;
                                            Matrix tms = Matrix.Identity;
                                            int selectedPolyCopyBorderIndex = -1;
                                            // Object modes create a new character; the component
                                            // modes add a new frame and an empty component to the
                                            // source character.
                                            if ((createNewObject | createNewObjects))
                                            {
                                                isolatedC = new Component();

                                                ArrayList characterComponentAll = new ArrayList();

                                                CharacterHolder isolatedCC = CharacterHolder.CreateCharacter(this, "Duplicate", isolatedC, null, characterComponentAll);
                                                isolatedCC.name = c.characterHolder.name + "_Duplicate";
                                                // The name is the source character's name plus
                                                // "_Duplicate", made unique against every existing
                                                // name and every name already used in this run.
                                                isolatedCC.name = My3DUtil.GetUniqueName(existNames, isolatedCC.name);
                                                existNames.Add(isolatedCC.name);
                                                isolatedCC.modified = true;
                                                isolatedCC.useSelfMaterials = false;

                                                isolatedCC.CharacterObject.Position = allPointsPosition;
                                                // With a border loop, the new character's base
                                                // matrix is built from the ring's fitted center and
                                                // normal. The normal is flipped when it points
                                                // against the summed face normals, so the Y axis
                                                // faces out of the copied surface.
                                                if (forPolygonCopy)
                                                {
                                                    if (borderVerts_polyCopy != null)
                                                    {
                                                        Vector3 worldPositionAverage = Vector3.Zero;

                                                        foreach (Vertex v in borderVerts_polyCopy)
                                                        {
                                                            worldPositionAverage += v.ComputeWorldPosition();
                                                        }
                                                        worldPositionAverage /= borderVerts_polyCopy.Count;

                                                        Vector3[] allBornVertPos = new Vector3[borderVerts_polyCopy.Count];
                                                        for (int ii = 0; ii < borderVerts_polyCopy.Count; ii++)
                                                        {
                                                            allBornVertPos[ii] = ((Vertex)borderVerts_polyCopy[ii]).ComputeWorldPosition();
                                                        }

                                                        {

                                                            // The blunt flags and count are written to the out
                                                            // parameters, so after several new characters they
                                                            // describe the last one. With more than two flagged
                                                            // vertices, only the flagged positions are passed to
                                                            // the ring fit.
                                                            Util.GetBorderBluntInfo(borderVerts_polyCopy, 165,
                                                                out borderBlunts_PolyCopy,
                                                                out numborderBlunts_PolyCopy);

                                                            if (numborderBlunts_PolyCopy > 2)
                                                            {
                                                                Vector3[] modifiedallBornVertPos = new Vector3[numborderBlunts_PolyCopy];
                                                                int iii = 0;
                                                                for (int ii = 0; ii < allBornVertPos.Length; ii++)
                                                                {
                                                                    if (borderBlunts_PolyCopy[ii])
                                                                    {
                                                                        modifiedallBornVertPos[iii] = allBornVertPos[ii];
                                                                        iii++;
                                                                    }
                                                                }
                                                                allBornVertPos = modifiedallBornVertPos;
                                                            }
                                                        }

                                                        // The center and normal are passed by ref. The
                                                        // center starts as the plain vertex average, and the
                                                        // call may replace both.
                                                        My3DUtil.GetRingPointsCenterAndNormal(allBornVertPos, ref worldPositionAverage, ref borderNormal);
                                                        if (Vector3.Dot(borderNormal, worldAverageNormal) < 0)
                                                        {
                                                            borderNormal = -borderNormal;
                                                        }

                                                        // The rotation takes its Y axis from the normal, and
                                                        // the translation row M41 to M43 places the origin
                                                        // at the ring center.
                                                        Matrix m2 = My3DUtil.BuildMatrixFromYAxis(borderNormal);
                                                        m2.M41 = worldPositionAverage.X;
                                                        m2.M42 = worldPositionAverage.Y;
                                                        m2.M43 = worldPositionAverage.Z;

                                                        isolatedCC.character.BaseMatrix = (m2);
                                                    }

                                                    Component acc = (Component)allselPPX[j];
                                                    // The piece is matched to its selection group by
                                                    // component, by polygon count and by holding the
                                                    // piece's first polygon. For a match, the base
                                                    // matrix is built again from that group's own
                                                    // border, which replaces the one set above.
                                                    for (int i1 = 0; i1 < allCompBorderVerts.Count; i1++)
                                                    {
                                                        if (acc == (Component)allComps[i1])
                                                        {
                                                            ArrayList cbborderpolys = (ArrayList)allCompPolys[i1];

                                                            if (cbborderpolys.Count == allPolys.Count)
                                                            {
                                                                if (cbborderpolys.Contains(allPolys[0]))
                                                                {
                                                                    selectedPolyCopyBorderIndex = ar_borderVerts_polyCopy.Count;
                                                                    ArrayList cbbv = (ArrayList)allCompBorderVerts[i1];
                                                                    ar_borderVerts_polyCopy.Add(cbbv);
                                                                    // A matched group with no closed border still adds
                                                                    // an entry to all four ar_ lists, with null and 0,
                                                                    // and keeps whatever base matrix was set before.
                                                                    if (cbbv == null)
                                                                    {
                                                                        ar_borderBlunts_PolyCopy.Add(null);
                                                                        ar_numborderBlunts_PolyCopy.Add(0);
                                                                        ar_chs_PolyCopy.Add(isolatedCC);
                                                                        break;
                                                                    }
                                                                    {
                                                                        Vector3 worldPositionAverage = Vector3.Zero;

                                                                        foreach (Vertex v in cbbv)
                                                                        {
                                                                            worldPositionAverage += v.ComputeWorldPosition();
                                                                        }
                                                                        worldPositionAverage /= cbbv.Count;

                                                                        Vector3[] allBornVertPos = new Vector3[cbbv.Count];
                                                                        for (int ii = 0; ii < cbbv.Count; ii++)
                                                                        {
                                                                            allBornVertPos[ii] = ((Vertex)cbbv[ii]).ComputeWorldPosition();
                                                                        }

                                                                        {

                                                                            Util.GetBorderBluntInfo(cbbv, 165,
                                                                                out bool[] bluntFlags,
                                                                                out int numBlunts);
                                                                            ar_borderBlunts_PolyCopy.Add(bluntFlags);
                                                                            ar_numborderBlunts_PolyCopy.Add(numBlunts);
                                                                            ar_chs_PolyCopy.Add(isolatedCC);
                                                                            if (numBlunts > 2)
                                                                            {
                                                                                Vector3[] modifiedallBornVertPos = new Vector3[numBlunts];
                                                                                int iii = 0;
                                                                                for (int ii = 0; ii < allBornVertPos.Length; ii++)
                                                                                {
                                                                                    if (bluntFlags[ii])
                                                                                    {
                                                                                        modifiedallBornVertPos[iii] = allBornVertPos[ii];
                                                                                        iii++;
                                                                                    }
                                                                                }
                                                                                allBornVertPos = modifiedallBornVertPos;
                                                                            }
                                                                        }

                                                                        My3DUtil.GetRingPointsCenterAndNormal(allBornVertPos, ref worldPositionAverage, ref worldPositionAverageNormal);

                                                                        if (Vector3.Dot(worldPositionAverageNormal, worldAverageNormal) < 0)
                                                                        {
                                                                            worldPositionAverageNormal = -worldPositionAverageNormal;
                                                                        }
                                                                        // This call also passes the source character's base
                                                                        // matrix as a ReferenceMatrix, unlike the earlier
                                                                        // call.
                                                                        Matrix m2 = My3DUtil.BuildMatrixFromYAxis(worldPositionAverageNormal
                                                                            , new ReferenceMatrix(acc.characterHolder.character.baseMatrix));
                                                                        m2.M41 = worldPositionAverage.X;
                                                                        m2.M42 = worldPositionAverage.Y;
                                                                        m2.M43 = worldPositionAverage.Z;

                                                                        isolatedCC.character.BaseMatrix = (m2);
                                                                    }
                                                                    break;
                                                                }
                                                            }

                                                        }
                                                    }
                                                }

                                                // createdCharacters and sourceComponents grow
                                                // together, so index k links a new character to the
                                                // component it came from.
                                                allChsAddObject.Add(isolatedCC);

                                                createdCharacters.Add(isolatedCC);
                                                sourceComponents.Add(c);

                                                // tms converts world positions into the local space
                                                // of the new character's first frame, so copied
                                                // vertices keep their world placement.
                                                tms = Matrix.Invert(
                                                    ((FrameDerived)isolatedCC.CharacterObject.frameRoot.FirstChild).CombinedTransformationMatrix);
                                            }
                                            else
                                            {
                                                string frameName;
                                                // The first piece uses the shorter overload. Later
                                                // pieces pass whether the piece is the last one.
                                                if (j == 0)
                                                {
                                                    CharacterHolder.CreateNewFrame(ch, "Duplicate_", allPointsPosition, true, out cframe, out frameName);
                                                }
                                                else
                                                {
                                                    CharacterHolder.CreateNewFrame(ch, "Duplicate_", allPointsPosition, true, (j == allselPP.Count - 1), out cframe, out frameName);
                                                }
                                                isolatedC = CharacterHolder.CreateEmptyComponent(ch, cframe, frameName);
                                                tms = Matrix.Invert(cframe.CombinedTransformationMatrix);
                                            }
                                            {
                                                Hashtable olds2News_Vert = new Hashtable();

                                                // olds2News_Vert maps each source vertex to its copy
                                                // in isolatedC; it is used for hidden state and for
                                                // remapping the border loop.
                                                Util.CopyComponentContents(isolatedC, allselectsPs, allselectsEs, allPolys, false, olds2News_Vert);

                                                foreach (Vertex v in olds2News_Vert.Keys)
                                                {
                                                    (olds2News_Vert[v] as Vertex).selfHidden = v.selfHidden;
                                                }
                                                // The matched border loop is remapped onto the new
                                                // holder's vertices. If any vertex has no copy, the
                                                // loop becomes empty after an error message, while
                                                // duplication continues.
                                                if (forPolygonCopy && selectedPolyCopyBorderIndex > -1)
                                                {
                                                    ArrayList borderVertsInar_borderVerts_polyCopy = (ArrayList)ar_borderVerts_polyCopy[selectedPolyCopyBorderIndex];
                                                    if (borderVertsInar_borderVerts_polyCopy != null)
                                                    {
                                                        ArrayList borderVerts_polyCopy_tmp = new ArrayList();
                                                        foreach (Vertex v in borderVertsInar_borderVerts_polyCopy)
                                                        {
                                                            Vertex vNew = (Vertex)olds2News_Vert[v];
                                                            borderVerts_polyCopy_tmp.Add(vNew);
                                                            if (vNew == null)
                                                            {
                                                                //error polygons are partially selected. not supported.
                                                                graphicWindow.myMessageBox.Show("Invalid polygon selection3.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                                borderVerts_polyCopy_tmp.Clear();
                                                                break;
                                                            }
                                                        }

                                                        ar_borderVerts_polyCopy[selectedPolyCopyBorderIndex] = borderVerts_polyCopy_tmp;
                                                    }
                                                }

                                                // New vertex iii takes the position of
                                                // allselectsPs[iii]. This relies on
                                                // CopyComponentContents creating vertices in the
                                                // same order as allselectsPs.
                                                for (int iii = 0; iii < allselectsPs.Count; iii++)
                                                {
                                                    Vertex vee = (Vertex)allselectsPs[iii];

                                                    {
                                                        // The position goes from the source local space to
                                                        // world with the source frame, then into the new
                                                        // local space with tms.
                                                        isolatedC.ar_VertexGeometryInfos[iii].vPos_XXX =
                                                            Vector3.TransformCoordinate(Vector3.TransformCoordinate(vee.component.ar_VertexGeometryInfos[vee.vertexIndexInArray].vPos_XXX
                                                            , vee.component.frame.CombinedTransformationMatrix), tms);
                                                        BaseVertex v = isolatedC.ar_Vertexs[iii];
                                                        if (v.vertexSmoothGroupInfoRecord != null)
                                                        {
                                                            // Every smooth-group normal of the copied vertex is
                                                            // carried through the same combined transform and
                                                            // renormalized. Group 0 lives in smoothGroup0 and
                                                            // group j1 in smoothGroupsExtended[j1 - 1].
                                                            for (int j1 = 0; j1 < v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.numSmoothGroups; j1++)
                                                            {
                                                                Vector3 nn;
                                                                if (j1 == 0)
                                                                {
                                                                    nn = v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroup0.normal;
                                                                    nn = My3DUtil.NormalizeVector3(
                                                                        Vector3.TransformNormal(nn, vee.component.frame.CombinedTransformationMatrix * tms));
                                                                    v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroup0.normal = nn;
                                                                }
                                                                else
                                                                {
                                                                    nn = v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[j1 - 1].normal;
                                                                    nn = My3DUtil.NormalizeVector3(
                                                                    Vector3.TransformNormal(nn, vee.component.frame.CombinedTransformationMatrix * tms));
                                                                    v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[j1 - 1].normal = nn;
                                                                }

                                                            }
                                                        }
                                                    }

                                                }
                                                // All polygons of the new holder are selected, so
                                                // the result stays selected after the command.
                                                foreach (Polygon pp in isolatedC.ar_Polys)
                                                {
                                                    pp.selected = true;
                                                }
                                                isolatedC.SynclonizeSelectionByPolygons();
                                                isolatedC.UpdateMesh();
                                            }

                                        }


                                    }
                                }
                            }
                        }

                        // Axis duplicates only restore smooth normals on the new characters and
                        // refresh them. They are not added to the scene here, and no undo record
                        // is made for them.
                        if (forAxisDuplicate)
                        {
                            if (createdCharacters.Count > 0)
                            {
                                foreach (CharacterHolder ch in createdCharacters)
                                {
                                    foreach (Component c in ch.components)
                                    {
                                        c.normalsModifiedBeforeOperation = true;
                                        BaseComponent.ApplyVertexSmoothGroupInfoRecord(c, false);
                                    }
                                    UpdateCharacter(ch);
                                }
                            }
                        }
                        else
                        {
                            if (allChsAddObject.Count > 0)
                            {
                                foreach (CharacterHolder ch in allChsAddObject)
                                {
                                    // Crease groups are remapped only for single-component
                                    // characters when a snapshot exists. Example: the source has
                                    // groups G0, G1, G2 and the new mesh uses values 1 and 3
                                    // (index + 1). The new list is G0 and G2, and an edge value of
                                    // 3 becomes 2.
                                    if (preCreaseMap != null && ch.components.Count == 1)
                                    {
                                        ArrayList creaseGroup = new ArrayList();
                                        Hashtable creaseMap = new Hashtable();
                                        BaseComponent moC = ((Component)ch.components[0]).baseMeshComponent;
                                        bool[] moCUsed = new bool[preCreaseGroups.Count];
                                        for (int i = 0; i < moC.ar_Edges.Length; i++)
                                        {
                                            // A crease value of 0 means no group, and values
                                            // beyond the snapshot are ignored when marking which
                                            // groups are used.
                                            if (moC.ar_EdgeSubdCreaseValues[i].creaseGroup > 0 && moC.ar_EdgeSubdCreaseValues[i].creaseGroup - 1 < moCUsed.Length)
                                            {
                                                moCUsed[moC.ar_EdgeSubdCreaseValues[i].creaseGroup - 1] = true;
                                            }
                                        }
                                        ArrayList preCreaseGroupsSimpedByUsed = new ArrayList();
                                        for (int i = 0; i < moCUsed.Length; i++)
                                        {
                                            if (moCUsed[i])
                                            {
                                                preCreaseGroupsSimpedByUsed.Add(preCreaseGroups[i]);
                                            }
                                        }
                                        if (preCreaseGroupsSimpedByUsed.Count > 0)
                                        {
                                            for (int i = 0; i < preCreaseGroupsSimpedByUsed.Count; i++)
                                            {
                                                creaseMap[preCreaseGroupsSimpedByUsed[i]] = i;
                                            }

                                            foreach (BaseCharacterHolder.EdgeSubdCreaseGroup cs in preCreaseGroupsSimpedByUsed)
                                            {

                                                creaseGroup.Add(new BaseCharacterHolder.EdgeSubdCreaseGroup(cs.name, cs.weight));
                                            }
                                            ch.edgeSubdCreaseGroups = creaseGroup;
                                            for (int i = 0; i < moC.ar_Edges.Length; i++)
                                            {
                                                if (moC.ar_EdgeSubdCreaseValues[i].creaseGroup > 0 && preCreaseMap[moC.ar_EdgeSubdCreaseValues[i].creaseGroup - 1] != null)
                                                {
                                                    object o1 = preCreaseMap[moC.ar_EdgeSubdCreaseValues[i].creaseGroup - 1];
                                                    if (creaseMap[o1] != null)
                                                    {
                                                        moC.ar_EdgeSubdCreaseValues[i].creaseGroup = (int)creaseMap[o1] + 1;
                                                    }

                                                }
                                            }
                                        }
                                    }

                                    ch.ComputeProfileData();
                                    UpdateCharacter(ch);
                                }
                                // In the scene the new characters are recorded for undo and added.
                                // All characters are deselected, then the new ones are selected,
                                // and the first of them becomes the current character.
                                if (isForScene)
                                {
                                    undoRedoManager.AppendAddRemoveCharacterRecord(allChsAddObject, null);
                                    foreach (CharacterHolder ch in meshSplineCharacters)
                                    {
                                        ch.Selected = false;
                                    }
                                    foreach (CharacterHolder ch in allChsAddObject)
                                    {
                                        ch.CharacterObject.boneVisible = true;
                                    }
                                    this.AddObject(allChsAddObject);
                                    foreach (CharacterHolder ch in AllCharacters)
                                    {
                                        ch.Selected = false;
                                    }
                                    noisolatedCC = (CharacterHolder)allChsAddObject[0];
                                    foreach (CharacterHolder ch in allChsAddObject)
                                    {
                                        ch.Selected = true;
                                    }
                                }
                                graphicWindow.UpdateAllViews();
                            }
                        }


                    }
                    {
                        // The copies are deleted from each source component by the recorded
                        // indices. In-place copies have null arrays and stay. Vertices, then
                        // edges, then polygons are removed before the mesh is rebuilt and its
                        // smooth normals restored.
                        for (int i = 0; i < allchsDuplicationsComps.Count; i++)
                        {
                            Component c = (Component)allchsDuplicationsComps[i];
                            int[] cvert = (int[])allchsDuplicationsVertIndices[i];
                            int[] cedge = (int[])allchsDuplicationsEdgeIndices[i];
                            int[] cpoly = (int[])allchsDuplicationsPolyIndices[i];
                            if (cvert != null)
                            {
                                c.RemoveVertexsByIndicesFromArray(cvert);
                            }
                            if (cedge != null)
                            {
                                c.RemoveEdgesByIndicesFromArray(cedge);
                            }
                            if (cpoly != null)
                            {
                                c.RemovePolysByIndicesFromArray(cpoly);
                            }
                            c.UpdateMesh();
                            c.SynclonizeSelectionByPolygons();

                            c.selected = false;

                            BaseComponent.ApplyVertexSmoothGroupInfoRecord(c, false);

                            // A component that had a subdivided version is subdivided again at its
                            // own level, so the smooth view matches the edited cage.
                            if (c.subdivisionComponent != null)
                            {
                                Component.SubDivideComponent(c, c.subdivisionLevel);
                            }
                        }
                        // Each source character is marked transformed and refreshed after its
                        // geometry changed.
                        foreach (CharacterHolder tch in limitedComponents)
                        {
                            tch.ComputeProfileData();
                            tch.changeFlags.transformed = true;
                            UpdateCharacter(tch);
                        }

                    }

                    if (forAxisDuplicate)
                    {
                        return;
                    }
                    if (noisolatedCC != null)
                    {
                        this.CharacterCurrent = noisolatedCC;
                    }

                    // Base mesh components that were not in the snapshot are the ones created by
                    // the component modes. They get their recorded normals back and, if still at
                    // level 0, are subdivided to the lowest level among the character's selected
                    // components, clamped to the range 0 to 4.
                    for (int cindex = 0; cindex < limitedComponents.Count; cindex++)
                    {
                        CharacterHolder o = (CharacterHolder)limitedComponents[cindex];
                        ArrayList prevSel = (ArrayList)allsubPolygon[cindex];
                        ArrayList newPolys = new ArrayList();
                        foreach (Component c in o.components)
                        {
                            if (!(prevSel.Contains(c.baseMeshComponent)))
                            {
                                newPolys.Add(c.baseMeshComponent);
                            }
                        }
                        if (newPolys.Count > 0)
                        {
                            foreach (Component c in newPolys)
                            {
                                c.normalsModifiedBeforeOperation = true;
                                BaseComponent.ApplyVertexSmoothGroupInfoRecord(c, false);
                            }
                            int maxLevel = int.MaxValue;
                            {
                                ArrayList allU = (ArrayList)allSelectedComps[cindex];
                                foreach (Component cuu in allU)
                                {
                                    if (maxLevel > cuu.subdivisionLevel)
                                    {
                                        maxLevel = cuu.subdivisionLevel;
                                    }
                                }
                                maxLevel = System.Math.Max(0, System.Math.Min(4, maxLevel));
                                if (allU.Count == 0)
                                {
                                    maxLevel = 0;
                                }
                                if (maxLevel > 0)
                                {
                                    foreach (Component cuu in newPolys)
                                    {
                                        if (cuu.subdivisionLevel == 0)
                                        {
                                            Component.SubDivideComponent(cuu, maxLevel);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // New characters get their recorded smooth normals applied, and then their
                    // records are cleared.
                    if (allChsAddObject.Count > 0)
                    {
                        foreach (CharacterHolder c in allChsAddObject)
                        {
                            foreach (Component cxx in c.components)
                            {
                                cxx.normalsModifiedBeforeOperation = true;
                                BaseComponent.ApplyVertexSmoothGroupInfoRecord(cxx, false);
                            }
                            BaseComponent.ClearVertexSmoothGroupInfoRecord(c.components);
                        }


                        // New characters are subdivided to the shared clamped level, except in
                        // polygon-copy runs.
                        if (maxSubdivisionLevel > 0 && !forPolygonCopy)
                        {
                            foreach (CharacterHolder c in allChsAddObject)
                            {
                                ArrayList allCompPolysAtCharacter = new ArrayList();
                                foreach (Component cc in c.components)
                                {
                                    allCompPolysAtCharacter.Add(cc);
                                }
                                foreach (Component cc in allCompPolysAtCharacter)
                                {
                                    Component.SubDivideComponent(cc, maxSubdivisionLevel);
                                }
                                c.ComputeProfileData();
                            }
                        }
                    }
                    changeFlags.selectionChanged = true;
                    // Object modes confirm the key under a name; other modes use the unnamed
                    // overload. Redundant undo data is then pruned.
                    if (isForScene)
                    {
                        if ((createNewObject | createNewObjects))
                        {
                            undoRedoManager.ConfirmTemperaryKey("Duplicate Polygons");
                        }
                        else
                        {
                            undoRedoManager.ConfirmTemperaryKey();
                        }

                        undoRedoManager.RemoveRedundantData();
                    }
                }
                catch (Exception ex)
                {
                    // On any exception, the undo key is recovered in the scene and
                    // createdCharacters and sourceComponents are emptied. Execution then continues
                    // with the cleanup below.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.ToString());
                    }
                    if (isForScene)
                    {
                        this.undoRedoManager.RecoverFromTemperaryKey();
                    }
                    createdCharacters.Clear();
                    sourceComponents.Clear();
                }

                // The smooth-group records taken before editing are cleared, rendering is
                // unblocked and the previous cursor is restored.
                foreach (ArrayList l in allSelectedComps)
                {
                    BaseComponent.ClearVertexSmoothGroupInfoRecord(l);
                }

                graphicWindow.renderBlocked = false;
                changeFlags.selectionChanged = true;
                mainForm.Cursor = tmpCur;
            }
        }
    }
    #endregion
}
