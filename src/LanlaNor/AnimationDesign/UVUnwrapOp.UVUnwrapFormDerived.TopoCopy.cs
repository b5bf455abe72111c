/*
 * Copies UV layouts from chosen source islands onto matching geometry and writes the results into
 * each target vertex's attaching groups. Only islands that match an entry of
 * selectSimilarSrcIslands are used. For each source island, UVIsland.SelectSimilar is run from
 * every candidate edge of every component; each mapping it returns (polygon, edge and vertex
 * tables in both directions) becomes a TopoCopyUnit. Each unit is refined by
 * TopoCopyUnit.FindBestMatch, and units covering the same polygons are grouped, with one winner
 * per group. Each winner's source UVs replace the covered part of the target vertices' groups. The
 * work runs under a temporary UV undo key and with selection sync off; both are restored or
 * resolved at the end.
 */
namespace LanlaNor.AnimationDesign
{
    #region Using Directives
    using System;
    using System.Collections;
    using SlimDX;
    #endregion

    #region UVUnwrapOp
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        private partial class UVUnwrapFormDerived : UVUnwrapForm
        {
            /// <summary>
            /// When noStack is true, each copied layout is moved so that the average of its new UVs
            /// lands on the centre returned by the unit's ComputeUVCenter, measured before any UVs
            /// are rewritten. When it is false, the copies keep the source island's UV positions.
            /// </summary>
            public override void TopoCopy(bool noStack)
            {
                // Gathers the islands to copy from: each current island that IsTheSame reports as
                // equal to some entry of selectSimilarSrcIslands.
                ArrayList srcIslands = new ArrayList();
                foreach (UVIsland island in uvIslands)
                {
                    foreach (SimilarSelectSrcIsland sland in selectSimilarSrcIslands)
                    {
                        // The break keeps an island from being added twice when it matches more
                        // than one source entry.
                        if (sland.IsTheSame(island))
                        {
                            srcIslands.Add(island);
                            break;
                        }
                    }
                }
              
                // Both checks run before the cursor changes or an undo key is created, so an early
                // return leaves nothing to restore.
                if (srcIslands.Count == 0)
                {
                    operation.graphicWindow.myMessageBox.Show("No source islands collected. Please perform 'Select Similar' first.", "",
                          System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }

                // The copy works only in polygon object mode. In any other mode the user is told
                // and nothing is changed.
                if (operation.modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.polygon)
                {
                    operation.graphicWindow.myMessageBox.Show("This operation only works in 3D polygon mode.", "",
                          System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }

                if (srcIslands.Count > 0)
                {
                    // Sorting sets the order in which the sources are processed. The order of the
                    // candidate units, and so of the groups and winners below, follows from it.
                    if (srcIslands.Count > 1)
                        srcIslands.Sort(new UVIsland.SortByNumPolyClass());
                   
                    // The wait cursor is set here and the old cursor is restored on every path
                    // below, including a failed undo key and a caught exception.
                    System.Windows.Forms.Cursor oldCursor = this.Cursor;
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    // A temporary UV undo key is taken before anything is changed. If it cannot be
                    // created, nothing is done and the cursor is restored.
                    ModelDesigner.UndoRedoManager.Record undoKey = operation.modelDesigner.undoRedoManager.
                        CreateTemperaryVertexUVKey("Topo copy", ComponentCurrent, new ArrayList());
                    if (undoKey != null)
                    {
                        // Selection syncing is turned off in both the menu and the operation while
                        // polygon data is changed. The saved value is written back to both after
                        // the try block.
                        bool oldsynch = mnuSynchronizeUVSelectionAndPolygonSelection.Checked;
                        mnuSynchronizeUVSelectionAndPolygonSelection.Checked = false;
                        operation.SynchronizeUVSelectionAndPolygonSelection = false;

                        #region try block
                        // Any exception inside this block rolls back to the undo key. The cleanup
                        // after the block runs either way.
                        try
                        {
                            // isOldPoly is cleared on every polygon of every component and then
                            // set only on polygons of the source islands. These marks stay in
                            // place for the whole matching pass.
                            foreach (Component component in components)
                                foreach (Polygon p in component.ar_Polys)
                                    p.isOldPoly = false;

                            foreach (UVIsland isl in srcIslands)
                            
                                foreach (Polygon p in isl.polys)
                                    p.isOldPoly = true;
                            
                            
                            // Collects one TopoCopyUnit per candidate mapping, across all sources
                            // and components.
                            ArrayList tobeCopied = new ArrayList();

                            #region for each src, build data for similarity measurement
                            // Each source island is matched against every component on its own, so
                            // one source can produce candidates in many components and several
                            // sources can produce candidates in the same one.
                            for (int srcIndex = 0; srcIndex < srcIslands.Count; srcIndex++)
                            {
                                UVIsland source = (UVIsland)srcIslands[srcIndex];
                                // Maps each source mesh vertex to a list of UVPolyGroups, one per
                                // UV vertex of the island on it. Each group holds that UV vertex's
                                // position (vagu, vagv) and its polygons, so a seam vertex with
                                // two UVs gets two entries.
                                Hashtable vertexGroupTable = new Hashtable();
                                foreach (UVVertex vert in source.uvVertices)
                                {
                                    ArrayList polys = new ArrayList();
                                    foreach (BasePolygon p in vert.vagPolys)
                                        polys.Add(p);
                                    UVPolyGroup pg = new UVPolyGroup(new Vector2(vert.vagu, vert.vagv), polys);

                                    // A mesh vertex can appear in several UV vertices of the
                                    // island. The list is created on first sight and added to
                                    // after that.
                                    if (vertexGroupTable[vert.vertex] == null)
                                        vertexGroupTable[vert.vertex] = new ArrayList();
                                    ((ArrayList)vertexGroupTable[vert.vertex]).Add(pg);
                                }


                                // Border edges of the source island are its polygon edges that
                                // have a UV face on one side only. They are handed to
                                // SelectSimilar as the source's boundary.
                                ArrayList borderEdgesA = new ArrayList();
                                foreach (UVEdge uvEdge in source.uvEdges)
                                {
                                    if (uvEdge.isPolygonEdge)
                                    {
                                        if (uvEdge.faceA == null || uvEdge.faceB == null)
                                            borderEdgesA.Add(uvEdge);
                                    }
                                }

                                // generalFlag is reset on every polygon and then set only on the
                                // current source's polygons. It is redone for each source, so only
                                // the source being processed is flagged.
                                foreach (Component component in components)
                                    foreach (Polygon p in component.ar_Polys)
                                        p.generalFlag = false;
                                foreach (Polygon p in source.polys)
                                    p.generalFlag = true;


                                // Per-component working state is rebuilt for each source, because
                                // the shapes and border lists below depend on both.
                                ArrayList tbList = new ArrayList();
                                foreach (Component component in components)
                                {
                                    #region for each component, build data for similarity measurement
                                    {
                                        // PolygonShape objects are keyed by polygon for the
                                        // component's polygons and for the source's polygons too.
                                        // The source island may lie in another component, and
                                        // SelectSimilar is given this one table for both sides.
                                        Hashtable table = new Hashtable();
                                        foreach (Polygon p in component.ar_Polys)
                                            table[p] = new PolygonShape(p);
                                        // If the source lies in this component, its polygons
                                        // already have an entry and are simply overwritten with
                                        // new shapes.
                                        foreach (Polygon p in source.polys)
                                            table[p] = new PolygonShape(p);

                                        // Six parallel lists, one entry per accepted candidate.
                                        // Index k in each list belongs to the same mapping:
                                        // polygons, reversed polygons, vertices, edges, reversed
                                        // vertices and reversed edges.
                                        ArrayList pjList = new ArrayList();
                                        ArrayList tajList = new ArrayList();
                                        ArrayList qjList = new ArrayList();
                                        ArrayList greList = new ArrayList();
                                        ArrayList greList2 = new ArrayList();
                                        ArrayList tbjList = new ArrayList();
                                        ArrayList borderEdgesB = new ArrayList();
                                        ArrayList borderEdgesListB = new ArrayList();
                                        // generalFlag1 marks the component's unselected polygons.
                                        // It is refreshed for each source, because selection can
                                        // differ from what the previous pass left.
                                        foreach (Polygon p in component.ar_Polys)
                                            p.generalFlag1 = !p.selected;

                                        // Loop each isl
                                        foreach (UVIsland isl in uvIslands)
                                        {
                                            // Border edges are gathered from every UV island in
                                            // this component, not only the similar ones. Each edge
                                            // is paired, by index in borderEdgesListB, with the
                                            // polygon on the side that has a UV face.
                                            if (isl.component == component)
                                            {
                                                foreach (UVEdge edge in isl.uvEdges)
                                                {
                                                    if (edge.isPolygonEdge)
                                                    {
                                                        if (edge.faceA == null || edge.faceB == null)
                                                        {
                                                            // Only one of faceA and faceB is null here, so the
                                                            // present side gives the polygon that owns the
                                                            // border.
                                                            Polygon p = edge.faceA != null ? edge.faceA.uvPoly.poly : edge.faceB.uvPoly.poly;
                                                            borderEdgesB.Add(edge.polyEdge);
                                                            borderEdgesListB.Add(p);

                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Unless matching is confined to similar islands, every
                                        // mesh edge of the component is also tried as a start
                                        // edge. A null takes the place of its polygon so that the
                                        // two lists stay the same length.
                                        if (!ConfineToSimilarIslandsOnly)
                                        {
                                            foreach (Edge e in component.ar_Edges)
                                            {
                                                borderEdgesB.Add(e);
                                                borderEdgesListB.Add(null);
                                            }
                                        }
                                               
                                        int i;
                                        // Both settings are read once per component so that every
                                        // unit built below stores the values that were used to
                                        // find it.
                                        bool symmetrical = IsSimilarSymmetrical;
                                        float similarWeight = SimilarWeight;

                                        #region for border edges in current component

                                        // Loop each border poly edge(vertex-polyEdge)
                                        for (i = 0; i < borderEdgesB.Count; i++)
                                        {
                                            Edge edge = (Edge)borderEdgesB[i];
                                             
                                            Polygon poly = (Polygon)borderEdgesListB[i];

                                            // SelectSimilar fills these two-slot arrays. Slots 0
                                            // and 1 hold the mapping for the normal and the
                                            // reversed orientation, and a slot left null means no
                                            // match in that orientation.
                                            Hashtable[] convPolys = new Hashtable[2];
                                            Hashtable[] convEdges = new Hashtable[2];
                                            Hashtable[] convVertices = new Hashtable[2];
                                            Hashtable[] reversePolys = new Hashtable[2];
                                            Hashtable[] reverseEdges = new Hashtable[2];
                                            Hashtable[] reverseVertices = new Hashtable[2];
                                            // The start edge and its owning polygon (null for the
                                            // plain mesh edges added above) are matched against
                                            // the source's border edges, using the shape table for
                                            // comparison.
                                            UVIsland.SelectSimilar(this, similarWeight, symmetrical,
                                                ConfineToSimilarIslandsOnly,
                                                edge, poly, source, borderEdgesA, table,
                                                convPolys, reversePolys, convEdges,
                                                reverseEdges, convVertices, reverseVertices);
                                               

                                            #region for normal or reversed list
                                            // One start edge can yield up to two candidates. Each
                                            // non-null orientation is appended to all six lists
                                            // together, so a single index keeps selecting the same
                                            // mapping.
                                            for (int j = 0; j < 2; j++)
                                            {
                                                if (convPolys[j] != null)
                                                {
                                                     
                                                    greList.Add(convPolys[j]);
                                                    greList2.Add(reversePolys[j]);
                                                    qjList.Add(convVertices[j]);
                                                    tajList.Add(convEdges[j]);
                                                    pjList.Add(reverseVertices[j]);
                                                    tbjList.Add(reverseEdges[j]);
                                                }
                                            }
                                            #endregion
                                        }
                                        #endregion

                                        
                                        // Each candidate found from any start edge of this
                                        // component becomes its own unit. Duplicates of the same
                                        // region are merged later by grouping.
                                        if (greList.Count > 0)
                                        {
                                            #region for each possibilities
                                            for (int j = 0; j < greList.Count; j++)
                                            {
                                                // The unit is added to tobeCopied before its fields
                                                // are set. Since it is a reference, the later
                                                // assignments still reach the listed object.
                                                TopoCopyUnit topoCopyUnit = new TopoCopyUnit();
                                                tobeCopied.Add(topoCopyUnit);

                                                Hashtable convPoly = (Hashtable)greList[j];
                                                Hashtable reversePoly = (Hashtable)greList2[j];

                                                Hashtable convEdge = (Hashtable)tajList[j];
                                                Hashtable reverseEdge = (Hashtable)tbjList[j];

                                                Hashtable convVertex = (Hashtable)qjList[j];
                                                Hashtable reverseVertex = (Hashtable)pjList[j];

                                                // A unit records the component, the source island
                                                // and the settings that produced it, along with the
                                                // six maps. In the maps, the keys of tb_pA_pB and
                                                // tb_vA_vB are the target-side elements and the
                                                // values are the source-side ones, as their use
                                                // below shows.
                                                topoCopyUnit.component = component;
                                                topoCopyUnit.islandSrc = source;
                                                topoCopyUnit.symmetrical = symmetrical;


                                                 
                                                topoCopyUnit.similarWeight = similarWeight;

                                                topoCopyUnit.tb_pA_pB = convPoly;
                                                topoCopyUnit.tb_pB_pA = reversePoly;

                                                topoCopyUnit.tb_eA_eB = convEdge;
                                                topoCopyUnit.tb_eB_eA = reverseEdge;

                                                topoCopyUnit.tb_vA_vB = convVertex;
                                                topoCopyUnit.tb_vB_vA = reverseVertex;
                                            }
                                            #endregion
                                        }
                                    }
                                    #endregion
                                }
                            }
                            #endregion

                            // When no candidate was found anywhere, the temporary undo key is
                            // withdrawn in the else branch and no UVs change.
                            if (tobeCopied.Count > 0)
                            {
                                #region for each topoCopyUnit, compute a best match
                                // Every unit is replaced by what FindBestMatch returns for it, and
                                // the rest of the work uses only the returned units.
                                ArrayList tobeCopied1 = new ArrayList();
                                foreach (TopoCopyUnit unit in tobeCopied)
                                    tobeCopied1.Add(TopoCopyUnit.FindBestMatch(unit));
                                tobeCopied = tobeCopied1;
                                #endregion

                                #region copy
                                {
                                    // Each entry is a list of units that cover the same target
                                    // polygons in the same component. Only one unit per list is
                                    // applied.
                                    ArrayList matchedGroup = new ArrayList();
                                    #region group results from each different component
                                    // A unit whose generalFlag is already set has joined an
                                    // earlier group and does not start a group of its own.
                                    for (int i = 0; i < tobeCopied.Count; i++)
                                    {
                                        TopoCopyUnit outtu = (TopoCopyUnit)tobeCopied[i];
                                        if (!outtu.generalFlag)
                                        {
                                            ArrayList ls = new ArrayList();
                                            ls.Add(outtu);
                                            matchedGroup.Add(ls);
                                            #region
                                            // Only later units are compared, so each pair is
                                            // checked once and a group's first member is the
                                            // earliest unit in list order.
                                            for (int j = i + 1; j < tobeCopied.Count; ++j)
                                            {
                                                TopoCopyUnit intu = (TopoCopyUnit)tobeCopied[j];
                                                   
                                                // Units can match only if they are in the same
                                                // component and their polygon, edge and vertex maps
                                                // have the same sizes. This cheap check comes before
                                                // the set comparison.
                                                if (!intu.generalFlag && outtu.component == intu.component &&
                                                    outtu.tb_pA_pB.Count == intu.tb_pA_pB.Count &&
                                                    outtu.tb_eA_eB.Count == intu.tb_eA_eB.Count &&
                                                    outtu.tb_vA_vB.Count == intu.tb_vA_vB.Count )
                                                {
                                                    ArrayList outPolys = new ArrayList();
                                                       
                                                    foreach (Polygon p in outtu.tb_pA_pB.Keys)
                                                        outPolys.Add(p);

                                                    ArrayList inPolys = new ArrayList();
                                                        
                                                    foreach (Polygon p in intu.tb_pA_pB.Keys)
                                                        inPolys.Add(p);

                                                     

                                                     

                                                    // Set test using polygon flags. The first unit's key
                                                    // polygons are set to true, the second unit's keys
                                                    // are cleared, and any key still true is missing
                                                    // from the second unit. With equal counts, a pass
                                                    // means both units cover exactly the same polygons.
                                                    // Example: out keys {a,b}, in keys {b,c}: a stays
                                                    // true, so there is no match.
                                                    bool match = true;
                                                    foreach (Polygon p in outPolys)
                                                        p.generalFlag = true;
                                                    foreach (Polygon p in inPolys)
                                                        p.generalFlag = false;
                                                    foreach (Polygon p in outPolys)
                                                        if (p.generalFlag)
                                                        {
                                                            match = false;
                                                            break;
                                                        }

                                                    // A matched unit is flagged so that it is neither
                                                    // grouped again nor made the head of a new group.
                                                    if (match)
                                                    {
                                                        intu.generalFlag = true;
                                                        ls.Add(intu);
                                                    }
                                                }
                                            }
                                            #endregion
                                        }
                                    }
                                    #endregion
                                    {
                                        // One winner is picked per group, so each region is
                                        // written once even when several start edges or
                                        // orientations found it.
                                        ArrayList bestCopied = new ArrayList();
                                        foreach (ArrayList ls in matchedGroup)
                                        {
                                            // by geo difference
                                            foreach (TopoCopyUnit unit in ls)
                                                unit.ComputeGeoDifference(true);

                                            // Both candidates start as the group head, then the
                                            // loop tracks two minima: best has the lowest distSum
                                            // and best1 has the lowest borderEdgeAngleDif, as
                                            // computed by ComputeGeoDifference.
                                            ArrayList ls1 = ls;

                                            TopoCopyUnit best = (TopoCopyUnit)ls1[0];
                                            TopoCopyUnit best1 = (TopoCopyUnit)ls1[0];

                                            float bestd = best.distSum;
                                            float bestd1 = best.borderEdgeAngleDif;
                                            for (int i = 0; i < ls1.Count; i++)
                                            {
                                                TopoCopyUnit unit = (TopoCopyUnit)ls1[i];
                                                // Strict less-than keeps the earliest unit on ties.
                                                if (unit.borderEdgeAngleDif < bestd1)
                                                {
                                                    bestd1 = unit.borderEdgeAngleDif;
                                                    best1 = unit;
                                                }

                                                if (unit.distSum < bestd)
                                                {
                                                    bestd = unit.distSum;
                                                    best = unit;
                                                }
                                            }

                                            // If the two minima differ, the angle winner is chosen
                                            // when its borderEdgeAngleDif is within 45 degrees
                                            // (about 0.785 rad) of the distance winner's. Example:
                                            // 0.9 vs 0.5 differs by 0.4, so best1 wins. For 1.5 vs
                                            // 0.3 the gap is 1.2, so the lowest distSum is kept.
                                            if (best1 != best)
                                            {
                                                float dif = Math.Abs(best.borderEdgeAngleDif - best1.borderEdgeAngleDif);
                                                if (dif < Geometry.DegreeToRadian(45))
                                                    best = best1;
                                            }

                                            bestCopied.Add(best);
                                        }
                                        // source2source
                                        Hashtable[] srcVertexGroups = new Hashtable[bestCopied.Count];
                                        // For each winner, a map is built from its source island's
                                        // mesh vertices to their UV poly groups. It is indexed in
                                        // parallel with bestCopied, so srcVertexGroups[bi] belongs
                                        // to bestCopied[bi].
                                        for (int i = 0; i < bestCopied.Count; i++)
                                        {
                                            UVIsland isl = ((TopoCopyUnit)bestCopied[i]).islandSrc;
                                            Hashtable htable = new Hashtable();
                                            foreach (UVVertex vert in isl.uvVertices)
                                            {
                                                ArrayList polys = new ArrayList();
                                                foreach (BasePolygon p in vert.vagPolys)
                                                    polys.Add(p);
                                                UVPolyGroup pg = new UVPolyGroup(new Vector2(vert.vagu, vert.vagv), polys);

                                                if (htable[vert.vertex] == null)
                                                    htable[vert.vertex] = new ArrayList();
                                                ((ArrayList)htable[vert.vertex]).Add(pg);
                                            }
                                            srcVertexGroups[i] = htable;
                                        }

                                        // Lists each component that gets UVs written. The Contains
                                        // check keeps the mesh rebuild below to once per component
                                        // even when it has several winners.
                                        ArrayList tobeReCompAttaching = new ArrayList();
                                        for (int bi = 0; bi < bestCopied.Count; bi++)
                                        {
                                            TopoCopyUnit unit = (TopoCopyUnit)bestCopied[bi];
                                            if (!tobeReCompAttaching.Contains(unit.component))
                                                tobeReCompAttaching.Add(unit.component);

                                            // The centre is taken before this unit's vertices are
                                            // rewritten, so it reflects the target's UV layout
                                            // from before the copy.
                                            Vector2 vCenter = Vector2.Zero;
                                            if (noStack)
                                                vCenter = unit.ComputeUVCenter();

                                            Hashtable ihtable = srcVertexGroups[bi];
                                            Hashtable olmptb = unit.tb_pA_pB;
                                            Hashtable olmptb2 = unit.tb_pB_pA;

                                            // Target polygons, the keys, are cleared and their
                                            // mapped source polygons are set in isUVTopoCopySrc.
                                            // If a polygon is on both sides, the source marking is
                                            // the one left, because it is written second.
                                            foreach (Polygon p in olmptb.Keys)
                                            {
                                                p.isUVTopoCopySrc = false;
                                                ((Polygon)olmptb[p]).isUVTopoCopySrc = true;
                                             
                                            }

                                            Hashtable olmvtb = unit.tb_vA_vB;
                                            Hashtable olmvtb2 = unit.tb_vB_vA;

                                            // vSum and cont add up every newly appended UV across
                                            // all of this unit's vertices. tableCount records, per
                                            // target vertex, the index where its new groups begin.
                                            Vector2 vSum = new Vector2(0, 0);
                                            int cont = 0;
                                            Hashtable tableCount = new Hashtable();
    
                                            // v is the target vertex and v2 its source
                                            // counterpart. For each v, the existing attaching
                                            // groups are read, the parts the source covers are
                                            // removed, and the source groups are appended.
                                            foreach (Vertex v in olmvtb.Keys)
                                            {
                                                Vertex v2 = (Vertex)olmvtb[v];
                                                ArrayList v2polyGroups = new ArrayList();
                                                ArrayList v2uvs = new ArrayList();


                                         
                                                  

                                           
                                                // With a single attaching group, its polygons come
                                                // from GetAllPolysFromSmoothGroups(v). Otherwise
                                                // group 0 and attachingGroupsExtended[j-1] are read
                                                // one by one with GetPolyArray. Either way
                                                // v2polyGroups and v2uvs stay index-aligned.
                                                if (v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups == 1)
                                                {
                                                    ArrayList polys = BaseVertex.GetAllPolysFromSmoothGroups(v);
                                                    Vector2 uv = new Vector2(v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u,
                                                        v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.v);
                                                    v2polyGroups.Add(polys);
                                                    v2uvs.Add(uv);
                                                }
                                                else
                                                {
                                                    for (int j = 0; j < v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups; j++)
                                                    {
                                                        BasePolygon[] ps;
                                                        Vector2 uv;
                                                        if (j == 0)
                                                        {
                                                            uv = new Vector2(v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u,
                                                          v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.v);
                                                            ps = VertexAttachingGroup.GetPolyArray(v.component, ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0);
                                                        }
                                                        else
                                                        {
                                                            uv = new Vector2(v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[j - 1].u,
                                                          v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[j - 1].v);
                                                            ps = VertexAttachingGroup.GetPolyArray(v.component, ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[j - 1]);
                                                        }
   
                                                        ArrayList polyList = new ArrayList();
                                                        foreach (Polygon p in ps)
                                                            polyList.Add(p);
                                                        v2polyGroups.Add(polyList);
                                                        v2uvs.Add(uv);
                                                    }
                                                }


                                                // copy polys from srcisland to v2polyGroups
                                                    
                                                ArrayList srcPolyGroups = new ArrayList();
                                                ArrayList srcUVs = new ArrayList();

                                                // Each UV group of the source vertex is carried
                                                // over: its UV is kept and its source polygons are
                                                // translated into target polygons through the
                                                // reverse polygon map.
                                                foreach (UVPolyGroup pg in (ArrayList)ihtable[v2])
                                                {
                                                    srcUVs.Add(pg.uv);

                                                    ArrayList tpolys = new ArrayList();
                                                    foreach (Polygon p in pg.polys)
                                                    {
                                                        tpolys.Add(olmptb2[p]);
                                                    }
                                                    srcPolyGroups.Add(tpolys);

                                                }

                                              
                                                 
                                                // generalFlag3 works as a set difference. Polygons
                                                // of the existing groups are marked, then every
                                                // polygon the copied groups will own is cleared, so
                                                // only polygons the source does not cover stay
                                                // marked.
                                                foreach (ArrayList polys in v2polyGroups)
                                                    foreach (Polygon tp in polys)
                                                        tp.generalFlag3 = true;
                                                {
                                                    foreach (ArrayList polys in srcPolyGroups)
                                                        foreach (Polygon p in polys)
                                                            p.generalFlag3 = false;
                                                }


                                                // Each existing group keeps only its still-marked
                                                // polygons. Its UV stays at the same index in v2uvs,
                                                // so the two lists remain aligned.
                                                ArrayList srcGroups1 = new ArrayList();
                                                foreach (ArrayList polys in v2polyGroups)
                                                {
                                                    ArrayList pList = new ArrayList();
                                                    srcGroups1.Add(pList);
                                                    foreach (Polygon tp in polys)
                                                        if (tp.generalFlag3)
                                                            pList.Add(tp);
                                                }
                                                v2polyGroups = srcGroups1;

                                                // Groups left empty by the removal are dropped along
                                                // with their UVs. Example: existing groups
                                                // [{p1,p2},{p3}] with the source covering p3 become
                                                // [{p1,p2}] alone.
                                                ArrayList pGroups = new ArrayList();
                                                ArrayList pUVs = new ArrayList();
                                                    
                                                for (int i = 0; i < v2polyGroups.Count; i++)
                                                {
                                                    ArrayList pl = (ArrayList)v2polyGroups[i];
                                                    Vector2 uv = (Vector2)v2uvs[i];
                                                    if (pl.Count > 0)
                                                    {
                                                        pGroups.Add(pl);
                                                        pUVs.Add(uv);
                                                    }
                                                }
                                                int number;
                                                {
                                                    // number is how many existing groups survive. New
                                                    // source groups are appended after them, so indices
                                                    // from number upward are exactly the copied ones.
                                                    number = pUVs.Count;
                                                    for (int i = 0; i < srcPolyGroups.Count; i++)
                                                    {

                                                        ArrayList ps = (ArrayList)srcPolyGroups[i];
                                                        Vector2 uv = (Vector2)srcUVs[i];
                                                        pGroups.Add(ps);
                                                        pUVs.Add(uv);
                                                    }

                                                    // The vertex's attaching info is rebuilt from
                                                    // nothing: the count becomes the new total (cast to
                                                    // short), group 0 is replaced and the extended array
                                                    // is sized to total minus one, or left null for a
                                                    // single group. Example: 1 surviving group plus 2
                                                    // source groups gives a count of 3 and an extended
                                                    // array of length 2.
                                                    v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups = (short)pUVs.Count;
                                                    v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0 = new VertexAttachingGroup();
                                                    v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended = null;
                                                    if (pUVs.Count > 1)
                                                    {
                                                        v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended =
                                                            new VertexAttachingGroup[pUVs.Count - 1];
                                                    }
                                                    for (int i = 0; i < pUVs.Count; i++)
                                                    {
                                                        Vector2 uv = (Vector2)pUVs[i];
                                                        ArrayList polys = (ArrayList)pGroups[i];
                                                        // Groups store polygon indices (polyIndexInArray),
                                                        // not references, so the copied groups point into
                                                        // the target component's polygon array.
                                                        int[] polysExtended = new int[polys.Count];
                                                        for (int j = 0; j < polys.Count; ++j)
                                                            polysExtended[j] = ((Polygon)polys[j]).polyIndexInArray;
                                                        if (i == 0)
                                                        {
                                                            v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u = uv.X;
                                                            v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.v = uv.Y;
                                                            v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.polysExtended = polysExtended;
                                                            // Only the appended source UVs add to the average
                                                            // used for noStack. Surviving target UVs are left
                                                            // out. When number is 0, group 0 itself is a copied
                                                            // UV and counts.
                                                            if (i >= number)
                                                            {
                                                                vSum += uv;
                                                                cont += 1;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1].u = uv.X;
                                                            v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1].v = uv.Y;
                                                            v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1].polysExtended = polysExtended;
                                                            if (i >= number)
                                                            {
                                                                vSum += uv;
                                                                cont += 1;
                                                            }
                                                        }

                                                    }
                                                }

                                                // Records where this vertex's copied groups start,
                                                // so the noStack shift moves only those and never
                                                // the surviving ones.
                                                tableCount[v] = number;


                                                // Runs for each vertex as soon as its attaching
                                                // groups are rewritten. The noStack shift that
                                                // follows changes only u and v, not the groups'
                                                // polygons.
                                                BaseVertex.AssignAttachingSmoothGroup(v);

              
                                               

                                            }
                                            // With noStack, the copied UVs of the whole unit move
                                            // by one delta so that their mean lands on vCenter.
                                            // Example: vCenter (0.6,0.4) and a mean of (0.1,0.1)
                                            // give delta (0.5,0.3), added to every copied UV.
                                            if (noStack && cont > 0)
                                            {
                                                vSum /= cont;
                                                Vector2 delta = vCenter - vSum;
                                                foreach (Vertex v in tableCount.Keys)
                                                {
                                                    // Starts at the stored first-copied index, so group
                                                    // 0 moves only when it is itself a copied group
                                                    // (number was 0).
                                                    for (int j = (int)tableCount[v]; j < v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups; j++)
                                                    {
                                                        if (j == 0)
                                                        {
                                                            v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u += delta.X;
                                                            v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.v += delta.Y;

                                                        }
                                                        else
                                                        {
                                                            v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[j - 1].u += delta.X;
                                                            v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[j - 1].v += delta.Y;

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                       
                                        // refresh normals, keeping the original ones
                                        foreach (Component component in tobeReCompAttaching)
                                        {
                                            // Each touched component is rebuilt once. Its normals
                                            // are saved before UpdateMesh and put back afterwards.
                                            ArrayList normals = component.RetrieveNormals();
                                            component.UpdateMesh();
                                            component.ApplyNormals(normals);
                                        }
                                        // The temporary key is confirmed only after every winner
                                        // has been written and every mesh rebuilt. A failure
                                        // before this point goes to RecoverFromKey instead.
                                        operation.modelDesigner.undoRedoManager.ConfirmAsTemperaryKey(undoKey);
                                    }
                                }
                                #endregion

                            }
                            else
                                operation.modelDesigner.undoRedoManager.UnconfirmTemperaryKey();

                        
                        }
                        catch (Exception ex)
                        {
                           

                            // The exception text is shown only in debug mode. In every case the UV
                            // state is rolled back to the undo key taken before the copy.
                            if (AbstractGraphicWindow.DebugingStatic)
                            {
                                System.Windows.Forms.MessageBox.Show(ex.ToString());
                            }
                            operation.modelDesigner.undoRedoManager.RecoverFromKey(undoKey);

                        }
                        #endregion

                        // Runs after both success and a caught exception: selection sync and the
                        // cursor are restored, and the UV mappings and the view are refreshed.
                        mnuSynchronizeUVSelectionAndPolygonSelection.Checked = oldsynch;
                        operation.SynchronizeUVSelectionAndPolygonSelection = oldsynch;
                        this.Cursor = oldCursor;
                        this.FlipStateUpdateNeeded = true;
                        UpdateMeshUVMappings();
                        this.FullRender();
                    }
                    else
                        this.Cursor = oldCursor;
                   
                          
                }
            }
        }
    }
    #endregion
}
