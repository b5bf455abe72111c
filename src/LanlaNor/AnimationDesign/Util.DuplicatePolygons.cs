/*
 * Copies a set of selected polygons inside one component into a new, detached patch: every vertex,
 * edge and polygon the selection uses gets a fresh counterpart appended to the component's arrays,
 * and the duplicates are wired only to each other. DuplicatePolygons first gathers the distinct
 * vertices and edges of the selection, then creates duplicates in the order vertices, edges,
 * polygons, because each later kind looks up the earlier duplicates by list position. After that
 * it links duplicate edges to duplicate polygons and rebuilds each duplicate vertex's edges,
 * smooth groups and attaching groups from the original's, keeping only selected polygons. Last, it
 * copies customized normal records for vertices on the selection border, and a short SplitPolygons
 * overload forwards to a fuller overload.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO.Compression;

using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;



namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {        
                         
        /// <summary>
        /// Returns the duplicates through the out parameters: three lists whose order matches the
        /// internal lists of distinct source vertices, edges and polygons, and three tables keyed
        /// by each original item that give its duplicate. When markSourceSubobjects is true each
        /// duplicate also keeps a link back to its source. The originals stay in place, but their
        /// generalFlag fields are overwritten and a vertex's first attaching group may be filled
        /// temporarily and then cleared.
        /// </summary>
        public static void DuplicatePolygons(
            Component component,
            ArrayList polys, 
            bool markSourceSubobjects,
            out ArrayList duplicatedPolys,
            out ArrayList duplicatedEdges,
            out ArrayList duplicatedVertices,
            out Hashtable originalPoly_duplicatedPoly_table,
            out Hashtable originalEdge_duplicatedEdge_table,
            out Hashtable originalVertex_duplicatedVertex_table)
        {            
            // The out tables are created first so the duplication loops below can fill them as
            // they go; the normal-record pass at the end reads the polygon and vertex tables.
            originalPoly_duplicatedPoly_table = new Hashtable();
            originalEdge_duplicatedEdge_table = new Hashtable();
            originalVertex_duplicatedVertex_table = new Hashtable();

            // Selection mask indexed by polyIndexInArray, true for polygons in polys. It is sized
            // from the polygon count at entry, before ExpandPolyArray is called, and decides
            // whether a neighbouring polygon belongs to the selection.
            Boolean[] polysFlags = new Boolean[component.ar_Polys.Length];

            ArrayList vertices = new ArrayList();
            ArrayList edges = new ArrayList();
                                    
            // Marks the selection and clears generalFlag on every vertex of every selected
            // polygon; all flags must be cleared before the collection pass below, since a flag
            // left true from any earlier use would make that vertex be skipped.
            foreach (Polygon p in polys)
            {                
                polysFlags[p.polyIndexInArray] = true;                
                   
                foreach (Vertex v in p.GetVertexArray())
                    v.generalFlag = false;
            }
                     
            // Collects each distinct vertex once: the first polygon that reaches a vertex adds it
            // and sets its flag, later polygons skip it. For two quads sharing one edge, 8 corner
            // visits give 6 vertices in first-seen order, and that order fixes the order of
            // dupVertices.
            foreach(Polygon p in polys)
            { 
                foreach(Vertex v in p.GetVertexArray())
                {                    
                    if (v.generalFlag == false)
                    {                        
                        vertices.Add(v);

                        v.generalFlag = true;
                    }
                }
            }
                    
            edges = new ArrayList(); 
            
            // Same clear-then-collect pattern for edges; the two quads above give 8 edge visits
            // but 7 distinct edges, since the shared edge is added only once.
            foreach(Polygon p in polys)
                foreach(Edge e in p.GetEdgeArray())                
                    e.generalFlag = false;

            foreach(Polygon p in polys)
            { 
                foreach(Edge e in p.GetEdgeArray())
                {                    
                    if (e.generalFlag == false)
                    {                        
                        edges.Add(e);

                        e.generalFlag = true;
                    }
                }
            }            
            
            //
            // find hard vertices
            //
            ArrayList hardVerticesInPolysBeForeExtrusion = new ArrayList();
                                                                                        
            // Only when normals were modified beforehand: gathers the endpoints of edges on the
            // border between a selected and an unselected polygon. Open edges, with a null side,
            // are skipped. These are the vertices whose customized normal records are copied at
            // the end.
            if (component.normalsModifiedBeforeOperation == true)
            {
                foreach (Edge e in edges)
                {
                    BasePolygon pA = e.GetPolyA();
                    BasePolygon pB = e.GetPolyB();

                    // pA and pB are the polygons on the two sides of e; the edge is a border when
                    // exactly one of them is selected, which the inequality of their two mask
                    // values tests.
                    if (pA != null && pB != null &&
                        (polysFlags[pA.polyIndexInArray] != polysFlags[pB.polyIndexInArray]))
                    {
                        BaseVertex v1 = e.GetVertA();
                        BaseVertex v2 = e.GetVertB();

                        // Contains keeps the list free of repeats, since one border vertex can be
                        // the endpoint of two border edges.
                        if (hardVerticesInPolysBeForeExtrusion.Contains(v1) == false)                       
                            hardVerticesInPolysBeForeExtrusion.Add(v1);                        

                        if (hardVerticesInPolysBeForeExtrusion.Contains(v2) == false)                       
                            hardVerticesInPolysBeForeExtrusion.Add(v2);                        
                    }
                }
            }            
            
            // Maps each collected vertex to its position in vertices. Because dupVertices is
            // filled in the same order, dupVertices[vertexIndex_HT[v]] is the duplicate of v; the
            // edge and polygon tables below work the same way for dupEdges and dupPolys.
            Hashtable vertexIndex_HT = new Hashtable();

            for (Int32 i = 0; i < vertices.Count; i++)
                vertexIndex_HT[(Vertex)vertices[i]] = i;

            Hashtable edgeIndex_HT = new Hashtable();

            for (Int32 i = 0; i < edges.Count; i++)
                edgeIndex_HT[(Edge)edges[i]] = i;

            Hashtable polyIndex_HT = new Hashtable();

            for (Int32 i = 0; i < polys.Count; i++)
                polyIndex_HT[(Polygon)polys[i]] = i;

            // These lists are filled in the same order as vertices, edges and polys, which is what
            // lets the index tables above pair an original with its duplicate.
            ArrayList dupVertices = new ArrayList();
            ArrayList dupEdges = new ArrayList();
            ArrayList dupPolys = new ArrayList();

            // Each Expand call is given exactly the number of items the matching loop below adds
            // with an Add...IntoArray call, and all three are made before the first of those adds.
            component.ExpandVertexArray(vertices.Count);
            component.ExpandEdgeArray(edges.Count);
            component.ExpandPolyArray(polys.Count);
                                                                  
            //
            // duplicate vertices
            //
            foreach (Vertex v in vertices)
            {                
                // The new vertex is appended to the component, so its vertexIndexInArray addresses
                // its own slot in ar_VertexGeometryInfos, which the next lines fill from the
                // source slot.
                Vertex newVertex = new Vertex(component);
                component.AddVertexIntoArray(newVertex);

                // splitVertex, splitEdge and splitPoly are set only when asked, giving each
                // duplicate a link to the item it was copied from.
                if(markSourceSubobjects == true)
                    newVertex.splitVertex = v;

                // Position, vertex colour and the subdivision hard-corner flag are copied field by
                // field from the source vertex's geometry info.
                newVertex.component.ar_VertexGeometryInfos[newVertex.vertexIndexInArray].vPos_XXX = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                component.ar_VertexGeometryInfos[newVertex.vertexIndexInArray].vertexColor = component.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor;
                component.ar_VertexGeometryInfos[newVertex.vertexIndexInArray].isSubdHardCorner = component.ar_VertexGeometryInfos[v.vertexIndexInArray].isSubdHardCorner;
           
                dupVertices.Add(newVertex);

                Vertex.CopyBasicInfo(v, newVertex);

                originalVertex_duplicatedVertex_table[v] = newVertex;
            }

            //
            // duplicate edges
            //            
            foreach (Edge e in edges)
            {                
                // Each duplicate edge is appended to the component and receives the source edge's
                // full set of subdivision crease values, so creases match on the copy.
                Edge ne = new Edge(component);
                component.AddEdgeIntoArray(ne);

                if (markSourceSubobjects == true)                
                    component.ar_EdgeModelingAidInfos[ne.edgeIndexInArray].splitEdge = e;                
                
                component.ar_EdgeSubdCreaseValues[ne.edgeIndexInArray].creaseWeight = component.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseWeight;
                component.ar_EdgeSubdCreaseValues[ne.edgeIndexInArray].autCreaseWeightSet = component.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].autCreaseWeightSet;
                component.ar_EdgeSubdCreaseValues[ne.edgeIndexInArray].creaseBias = component.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseBias;
                component.ar_EdgeSubdCreaseValues[ne.edgeIndexInArray].creaseBiasWeightA = component.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseBiasWeightA;
                component.ar_EdgeSubdCreaseValues[ne.edgeIndexInArray].creaseBiasWeightB = component.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseBiasWeightB;
                component.ar_EdgeSubdCreaseValues[ne.edgeIndexInArray].creaseGroup = component.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseGroup;

                // Endpoints are redirected to the duplicate vertices through vertexIndex_HT, which
                // is why vertices are duplicated first. An endpoint not collected from the
                // selected polygons' vertex arrays would have no entry, and unboxing the resulting
                // null to Int32 would throw.
                ne.SetVertA((Vertex)dupVertices[(Int32)vertexIndex_HT[e.GetVertA()]]);
                ne.SetVertB((Vertex)dupVertices[(Int32)vertexIndex_HT[e.GetVertB()]]);
                                
                dupEdges.Add(ne);

                originalEdge_duplicatedEdge_table[e] = ne;
                
            }
            
            //
            // duplicate polygons
            //            
            foreach (Polygon p in polys)
            {  
                // Polygons are duplicated last because their vertex and edge arrays point to the
                // duplicates made above.
                Polygon newPoly = new Polygon(component);
                component.AddPolyIntoArray(newPoly);

                // A new group holder is made only when the source has at least one group; the list
                // is new, but it holds the same group objects as the source, so the copy belongs
                // to the same groups.
                if (p.polygonGroupHolder != null && p.polygonGroupHolder.groups.Count > 0)
                {
                    newPoly.polygonGroupHolder = new GeneralGroupHolder();
                    
                    foreach (object g in p.polygonGroupHolder.groups)                    
                        newPoly.polygonGroupHolder.groups.Add(g);                    
                }

                if(markSourceSubobjects == true)
                    newPoly.splitPoly = p;
                
                originalPoly_duplicatedPoly_table[p] = newPoly;

                // The skin material reference is shared, not copied.
                newPoly.skinMaterial = p.skinMaterial;

                // Corner order is kept: corner i of the duplicate is the duplicate of corner i of
                // the source.
                BaseVertex[] vertices_src = p.GetVertexArray();
                Vertex[] vertices_dest = new Vertex[vertices_src.Length];                
                
                for (Int32 i = 0; i < vertices_dest.Length; i++)
                    vertices_dest[i] = (Vertex)dupVertices[(Int32)vertexIndex_HT[vertices_src[i]]];

                newPoly.SetPolygonVertices(vertices_dest);

                // Edges are mapped the same way, position by position, through edgeIndex_HT.
                BaseEdge[] edges_src = p.GetEdgeArray();
                Edge[] edges_dest = new Edge[edges_src.Length];

                for (Int32 i = 0; i < edges_dest.Length; i++)                
                    edges_dest[i] = (Edge)dupEdges[(Int32)edgeIndex_HT[edges_src[i]]];                

                newPoly.AssignEdges(edges_dest);

                // Smoothing flags are OR'ed onto whatever the new polygon already has, so no flag
                // set on the source is lost.
                newPoly.smoothFlags = newPoly.smoothFlags | p.smoothFlags;
                             
                dupPolys.Add(newPoly);                
            }
            
            // Links each duplicate edge to the duplicates of its neighbouring polygons, but only
            // for sides whose polygon is selected. On a border edge the side facing an unselected
            // or missing polygon is not set here, so the duplicated patch is not joined to the
            // rest of the mesh. This needs dupPolys to be complete.
            for (Int32 i = 0; i < edges.Count; i++)
            {
                Edge e = (Edge)edges[i];
                Edge newEdge = (Edge)dupEdges[i];
                
                if (e.GetPolyA() != null && polysFlags[e.GetPolyA().polyIndexInArray] == true)                
                    newEdge.SetPolyA((Polygon)dupPolys[(Int32)polyIndex_HT[e.GetPolyA()]]);
                
                if (e.GetPolyB() != null && polysFlags[e.GetPolyB().polyIndexInArray] == true)
                    newEdge.SetPolyB((Polygon)dupPolys[(Int32)polyIndex_HT[e.GetPolyB()]]);
            }
                                    
            // Rebuilds the per-vertex topology of each duplicate from its source, again pairing
            // the two lists by index.
            for (Int32 i = 0; i < vertices.Count; i++)
            {
                Vertex v = (Vertex)vertices[i];
                Vertex newVertex = (Vertex)dupVertices[i];
                              
                Boolean fillAttachingGroupsFromSmoothingGroup = false;

                // If the source has no polygon list in its first attaching group, one is filled
                // from its smooth groups for this iteration so the attaching-group copy below has
                // polygons to read; the flag lets the end of the loop set it back to null.
                if (v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.polysExtended == null)
                {   
                    fillAttachingGroupsFromSmoothingGroup = true;                    
                    v.FillAttachingGroupPolyArrayListFromSmoothGroup();
                }
                                                
                // The duplicate gets only those edges of the source that touch at least one
                // selected polygon. Such an edge lies in some selected polygon's edge array, so it
                // was collected and edgeIndex_HT has it.
                foreach (Edge vEdge in v.GetEdgeArray())
                {
                    if ((vEdge.GetPolyA() != null && polysFlags[vEdge.GetPolyA().polyIndexInArray] == true) || (vEdge.GetPolyB() != null && polysFlags[vEdge.GetPolyB().polyIndexInArray] == true))
                    {                        
                        newVertex.AddEdge((Edge)dupEdges[(Int32)edgeIndex_HT[vEdge]]);
                    }
                }

                // Smooth groups are copied with their normals, keeping only selected polygons,
                // each replaced by its duplicate.
                ArrayList smoothGroups = new ArrayList();
                
                // Group 0 lives in smoothGroup0 and group j for j of 1 or more in
                // smoothGroupsExtended[j - 1]; with numSmoothGroups of 3 the loop reads
                // smoothGroup0, smoothGroupsExtended[0] and smoothGroupsExtended[1].
                for (Int32 j = 0; j < v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; j++)
                {
                    VertexSmoothGroup vsg = new VertexSmoothGroup();

                    if (j == 0)
                    {
                        vsg.normal = v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.normal;

                        ArrayList vsgPolys = new ArrayList();

                        foreach (Polygon p in VertexSmoothGroup.GetPolyArray(v.component, ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0))
                        {
                            if (polysFlags[p.polyIndexInArray] == true)
                                vsgPolys.Add(dupPolys[(Int32)polyIndex_HT[p]]);
                        }
                                                
                        vsg.AssignPolys(vsgPolys);
                    }
                    else
                    {                        
                        vsg.normal = v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[j - 1].normal;

                        ArrayList vsgPolys = new ArrayList();

                        foreach (Polygon p in VertexSmoothGroup.GetPolyArray(v.component, ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[j - 1]))
                        {
                            if (polysFlags[p.polyIndexInArray] == true)
                                vsgPolys.Add(dupPolys[(Int32)polyIndex_HT[p]]);
                        }

                        vsg.AssignPolys(vsgPolys);
                    }

                    // A group with no selected polygon is dropped: if a vertex has three groups
                    // and only the second touches the selection, the duplicate ends up with one
                    // group.
                    if(vsg.numPolys > 0)
                        smoothGroups.Add(vsg);
                }

                newVertex.AddSmoothGroups(smoothGroups);

                //
                // duplicate attaching groups
                //
                ArrayList attGroups = new ArrayList();                
                
                // Attaching groups are copied with their u and v values and, like smooth groups,
                // keep only selected polygons replaced by their duplicates.
                foreach(VertexAttachingGroup vag in VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray]))
                {
                    VertexAttachingGroup attGroup_src = vag;
                    VertexAttachingGroup attGroup_dest = new VertexAttachingGroup();
                    attGroup_dest.u = attGroup_src.u;
                    attGroup_dest.v = attGroup_src.v;
                                                            
                    ArrayList attGroupPolys = new ArrayList();

                    // A source group with no polygon list leaves attGroupPolys empty, so the check
                    // below does not copy it.
                    if (attGroup_src.polysExtended != null)
                    {
                        foreach (Polygon ap in VertexAttachingGroup.GetPolyArray(v.component, ref attGroup_src))
                        {
                            if (polysFlags[ap.polyIndexInArray] == true)                            
                                attGroupPolys.Add(dupPolys[(Int32)polyIndex_HT[ap]]);
                        }

                        attGroup_dest.AssignPolys(attGroupPolys);
                    }
                    
                    if (attGroupPolys.Count > 0)
                        attGroups.Add(attGroup_dest);
                }
                    
                newVertex.AddAttachingGroups(attGroups);

                // Called only after both the smooth groups and the attaching groups have been
                // added to the duplicate.
                newVertex.AssignAttachingSmoothGroup();

                // Undoes the temporary fill made at the top of this iteration, leaving the
                // source's first attaching group as it was.
                if (fillAttachingGroupsFromSmoothingGroup == true)
                    v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.polysExtended = null;
            }
            
            // Copies customized normal records to the duplicates of border vertices. This runs
            // last because it needs the completed polygon and vertex tables.
            if (component.normalsModifiedBeforeOperation == true)
            {
                foreach (Vertex v in hardVerticesInPolysBeForeExtrusion)
                {
                    // Only vertices whose normal was customized and that already hold a
                    // smooth-group record are handled; the source's own record is cloned, and the
                    // clone is what gets changed.
                    if (v.normalCustomized == true && v.vertexSmoothGroupInfoRecord != null)
                    {
                        VertexSmoothGroupInfoRecord newSgInfoRecord = v.vertexSmoothGroupInfoRecord.Clone();

                        // The clone is passed with the source vertex's index to
                        // RecordPolygonSmoothGroupInfo; only when that returns true are its
                        // polygon indices remapped and the record attached to the duplicate.
                        if (VertexSmoothGroupInfoRecord.RecordPolygonSmoothGroupInfo(component, v.vertexIndexInArray, newSgInfoRecord) == true)
                        {
                            // Group 0 is stored in smoothGroup0 and group i for i of 1 or more in
                            // smoothGroupsExtended[i - 1], as in the smooth-group copy above.
                            for (Int32 i = 0; i < newSgInfoRecord.vertexSmoothGroupInfo.numSmoothGroups; i++)
                            {
                                BasePolygon p = null;

                                if (i == 0)
                                {
                                    for (Int32 j = 0; j < newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.numPolys; j++)
                                    {
                                        // A group keeps its first eight polygon indices in poly0
                                        // to poly7 and any further ones in polysExtended, so entry
                                        // j for j of 8 or more is polysExtended[j - 8]; j = 10
                                        // reads polysExtended[2]. Each case turns the stored index
                                        // into a polygon, looks up its duplicate and writes the
                                        // duplicate's index into the same slot.
                                        switch (j)
                                        {
                                            case (0):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly0];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                // A polygon with no duplicate, one outside the
                                                // selection, gives null from the table and keeps its
                                                // original index; continue and break both move on to
                                                // the next j here.
                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly0 = p.polyIndexInArray;

                                                break;
                                            }

                                            case (1):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly1];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly1 = p.polyIndexInArray;

                                                break;
                                            }

                                            case (2):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly2];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly2 = p.polyIndexInArray;

                                                break;
                                            }

                                            case (3):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly3];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly3 = p.polyIndexInArray;

                                                break;
                                            }

                                            case (4):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly4];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly4 = p.polyIndexInArray;

                                                break;
                                            }

                                            case (5):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly5];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly5 = p.polyIndexInArray;

                                                break;
                                            }

                                            case (6):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly6];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly6 = p.polyIndexInArray;

                                                break;
                                            }

                                            case (7):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly7];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.poly7 = p.polyIndexInArray;

                                                break;
                                            }

                                            default:
                                            {
                                                // Same remapping for entries past the first eight.
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.polysExtended[j - 8]];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p != null)
                                                    newSgInfoRecord.vertexSmoothGroupInfo.smoothGroup0.polysExtended[j - 8] = p.polyIndexInArray;

                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Same slot rule as for group 0, applied to
                                    // smoothGroupsExtended[i - 1].
                                    for (Int32 j = 0; j < newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].numPolys; j++)
                                    {
                                        switch (j)
                                        {
                                            case (0):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly0];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly0 = p.polyIndexInArray;

                                                break;
                                            }

                                            case (1):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly1];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly1 = p.polyIndexInArray;

                                                break;
                                            }

                                            case (2):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly2];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly2 = p.polyIndexInArray;

                                                break;
                                            }

                                            case (3):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly3];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly3 = p.polyIndexInArray;

                                                break;
                                            }

                                            case (4):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly4];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly4 = p.polyIndexInArray;

                                                break;
                                            }

                                            case (5):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly5];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly5 = p.polyIndexInArray;

                                                break;
                                            }

                                            case (6):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly6];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly6 = p.polyIndexInArray;

                                                break;
                                            }

                                            case (7):
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly7];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p == null)
                                                    continue;

                                                newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].poly7 = p.polyIndexInArray;

                                                break;
                                            }

                                            default:
                                            {
                                                p = component.ar_Polys[newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].polysExtended[j - 8]];
                                                p = (Polygon)originalPoly_duplicatedPoly_table[p];

                                                if (p != null)
                                                    newSgInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].polysExtended[j - 8] = p.polyIndexInArray;

                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // The remapped record is attached to the duplicate of v; every border
                            // vertex is an endpoint of a collected edge, so it has an entry in the
                            // vertex table.
                            VertexSmoothGroupInfoRecord.CreateVertexSmoothGroupInfoRecord((Vertex)originalVertex_duplicatedVertex_table[v], newSgInfoRecord);
                        }
                    }
                }
            }

            // The output lists are the same lists built above, in collection order.
            duplicatedPolys = dupPolys;
            duplicatedEdges = dupEdges;
            duplicatedVertices = dupVertices;                        
        }
                                                                                        
        /// <summary>
        /// Convenience overload: passes true as the fifth argument to the fuller SplitPolygons
        /// overload and returns only its Boolean result.
        /// </summary>
        public static Boolean SplitPolygons(Component component, ArrayList polys, Boolean markSplitItemLink, Boolean splitOpenEdge)
        {
            ArrayList dummy1, dummy2, dummy3;
            // The three dummy lists exist only to receive the out parameters and are discarded.
            return SplitPolygons(component, polys, markSplitItemLink, splitOpenEdge, true, out dummy1, out dummy2, out dummy3);
        }                                                                
    }
}
