/*
 * Turns point positions, optional per-point normals and one index array per face into vertices,
 * edges and polygons on a component. Both methods can rebase face indices to the smallest one
 * used. They scale the points, drop faces that are too short, out of range or repeat an index, and
 * link the rest through shared edges. Then they create Vertex, Edge and Polygon objects and fill
 * the component's edge and vertex geometry tables. The first keeps ArrayLists of objects and
 * clones a point where a face meets an edge that already has two faces; the second uses
 * index-linked arrays and throws there instead.
 */
using System;
using System.Collections;

using SlimDX;
using static LanlaNor.BaseComponent;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            /// <summary>
            /// The index arrays in arFaceIndices are changed in place, both when rebasing and when
            /// a face is redirected to cloned points, so the caller sees the rewritten indices.
            /// vertexMappings gets one list per used source point, holding the indices of the
            /// vertices created for it. faceMappings holds, for each input face, its index among
            /// the built faces, or -1 when the face was dropped. When ar_vIndexMap is not null, one
            /// source point index is appended to it for each created vertex.
            /// </summary>
            private static void ConstructComponentGeometryContent_OBJ(BaseComponent		 component,
                                                                      float				 scale,
                                                                      Vector3[]			 points,
                                                                      ArrayList			 ar_vIndexMap,
                                                                      Vector3[]			 normals,
                                                                      ArrayList			 arFaceIndices,
                                                                      bool				 checkPositionRange,
                                                                      out ArrayList[]	 vertexMappings,
                                                                      out int[]			 faceMappings)
            {
                // These defaults cover the whole points array; the optional range check below
                // narrows them.
                int iOffsetStart = 0;
                int numPoints = points.Length;

                // Finds the smallest and largest index used by any face and limits the point range
                // to them. Example: 10 points and faces using only 3 to 6 give iOffsetStart 3 and
                // numPoints min(10 - 3, 6 - 3 + 1) = 4, and every index drops by 3, so the faces
                // use 0 to 3.
                if (checkPositionRange)
                {
                    int minIndex = Int32.MaxValue;
                    int maxIndex = Int32.MinValue;

                    for (int i = 0; i < arFaceIndices.Count; i++)
                    {
                        int[] faceIndices = (int[])arFaceIndices[i];

                        for (int j = 0; j < faceIndices.Length; j++)
                        {
                            if (faceIndices[j] < minIndex)
                                minIndex = faceIndices[j];

                            if (faceIndices[j] > maxIndex)
                                maxIndex = faceIndices[j];
                        }
                    }
                    
                    // With no faces the extremes stay at Int32.MaxValue and Int32.MinValue. For 10
                    // points iOffsetStart then becomes 9, and the long arithmetic gives numPoints
                    // max(0, min(1, MinValue - 9 + 1)) = 0 instead of overflowing.
                    iOffsetStart = Math.Max(0, Math.Min(points.Length - 1, minIndex));
                    numPoints = (int)Math.Max(0L, Math.Min((long)points.Length - iOffsetStart, (long)maxIndex - iOffsetStart + 1));

                    if (iOffsetStart > 0)
                    {
                        for (int i = 0; i < arFaceIndices.Count; i++)
                        {
                            int[] faceIndices = (int[])arFaceIndices[i];

                            for (int j = 0; j < faceIndices.Length; j++)
                                faceIndices[j] -= iOffsetStart;
                        }
                    }
                }

                // Builds one MeshPoint per used source point. Its list position equals its rebased
                // index, which is what the face indices now refer to. Each point keeps
                // sourcePointIndex for the mappings built at the end, and its position multiplied
                // by scale.
                ArrayList ar_meshPoints = new ArrayList();
                for (int i = iOffsetStart; i < iOffsetStart + numPoints; i++)
                {
                    MeshPoint meshPoint = new MeshPoint();
					meshPoint.sourcePointIndex = i;
                    meshPoint.vPos = scale * points[i];

                    // normals is read with the same source index as points, so when it is supplied
                    // it has to cover the used range.
                    if (normals != null)
                        meshPoint.vNormal = normals[i];

                    ar_meshPoints.Add(meshPoint);
                }

                ArrayList ar_meshEdges = new ArrayList();
                ArrayList ar_meshFaces = new ArrayList();

                // One flag per input face; a flagged face is skipped by the second pass and gets
                // -1 in the face mapping.
                bool[] degeneratedFaceRemovalFlags = new bool[arFaceIndices.Count];

                for (int polyIndex = 0; polyIndex < arFaceIndices.Count; polyIndex++)
                {
                    int[] faceIndices = (int[])arFaceIndices[polyIndex];
                    // Faces with fewer than three indices, and faces with any index outside the
                    // built points, are flagged before any edge is created for them.
                    if (faceIndices.Length < 3)
                    {
                        degeneratedFaceRemovalFlags[polyIndex] = true;
                        continue;
                    }

                    bool higherFlag = true;
                    for (int j = 0; j < faceIndices.Length; j++)
                    {
                        int vertIndex = faceIndices[j];

                        if (vertIndex < 0 || vertIndex >= ar_meshPoints.Count)
                        {
                            higherFlag = false;
                            break;
                        }
                    }
                    if (!higherFlag)
                    {
                        degeneratedFaceRemovalFlags[polyIndex] = true;
                        continue;
                    }

                    // Registers one new MeshEdge per side, running from each index to the next and
                    // wrapping around, on both of its points. Example: face [4, 7, 9] gives sides
                    // 4-7, 7-9 and 9-4.
                    for (int j = 0; j < faceIndices.Length; j++)
                    {
                        int indexA = faceIndices[j + 0];
                        int indexB = faceIndices[(j + 1) % faceIndices.Length];

                        MeshPoint vA = (MeshPoint)ar_meshPoints[indexA];
                        MeshPoint vB = (MeshPoint)ar_meshPoints[indexB];

                        BaseComponent.MeshEdge me = new BaseComponent.MeshEdge(vA, vB);

                        vA.AddEdge(me);
                        vB.AddEdge(me);
                    }

                    // 1. check if face has pointIndicies == equal:
                    for (int j = 0; j < faceIndices.Length; j++)
                    {
                        int indexA = faceIndices[j];

                        for (int k = j + 1; k < faceIndices.Length; k++)
                        {
                            int indexB = faceIndices[k];

                            // A repeated index anywhere in the face flags it. This check runs
                            // after the edge loop above, so a face flagged here still leaves its
                            // registered edges on its points.
                            if (indexA == indexB)
                            {
                                degeneratedFaceRemovalFlags[polyIndex] = true;
                                break;
                            }
                        }
                        if (degeneratedFaceRemovalFlags[polyIndex])
                            break;
                    }
                }

                // Every entry starts at -1 and is set to the face's position in ar_meshFaces once
                // a MeshFace is built; the array is returned as faceMappings.
                int [] ar_newToOldMapping = new int[arFaceIndices.Count];

                for (int polyIndex = 0; polyIndex < ar_newToOldMapping.Length; polyIndex++)
                {
                    int[] faceIndices = (int[])arFaceIndices[polyIndex];


                    ar_newToOldMapping[polyIndex] = -1;

                    if (degeneratedFaceRemovalFlags[polyIndex])
                        continue;

                    BaseComponent.MeshEdge[] ar_meshEdgeRef = new BaseComponent.MeshEdge[faceIndices.Length];
                    bool[] ar_isEdgeOutside = new bool[faceIndices.Length];

                    bool anyEdgeOutside = false;

                    // Looks up the edge joining each pair of consecutive points through
                    // vA.GetEdge. A side is marked when its edge already has a second face.
                    // Identical points or a missing edge throw.
                    for (int j = 0; j < faceIndices.Length; j++)
                    {
                        ar_isEdgeOutside[j] = false;

                        MeshPoint vA = (MeshPoint)ar_meshPoints[faceIndices[j + 0]];
                        MeshPoint vB = (MeshPoint)ar_meshPoints[faceIndices[(j + 1) % faceIndices.Length]];

                        if (vA == vB)
                            throw new System.Exception();

                        BaseComponent.MeshEdge me = vA.GetEdge(vA, vB);
                        if (me == null)
                            throw new System.Exception();

                        ar_meshEdgeRef[j] = me;

                        if (me.meshFaceB != null)
                        {
                            ar_isEdgeOutside[j] = true;
                            anyEdgeOutside = true;
                        }
                        else
                        {
                            ar_isEdgeOutside[j] = false;
                        }
                    }

                    // Edges and points created for this face are gathered here and added to the
                    // shared lists only once the face is done. Until then ar_meshPoints keeps its
                    // size, which the clone index formula below relies on.
                    ArrayList ar_newMeshEdges = new ArrayList();
                    ArrayList ar_newMeshPoints = new ArrayList();

                    // When no side's edge already has two faces, the face reuses every looked-up
                    // edge. An edge without a first face takes this face as meshFaceA and is
                    // recorded as new; otherwise this face becomes its meshFaceB.
                    if (!anyEdgeOutside)
                    {
                        // 1. New Triangle folgt;
                        MeshFace triangle = new MeshFace();
                        ar_meshFaces.Add(triangle);
                        ar_newToOldMapping[polyIndex] = ar_meshFaces.Count - 1;

                        for (int j = 0; j < faceIndices.Length; j++)
                        {
                            int indA = faceIndices[j + 0];
                            int indB = faceIndices[(j + 1) % faceIndices.Length];

                            MeshPoint vA = (MeshPoint)ar_meshPoints[indA];
                            MeshPoint vB = (MeshPoint)ar_meshPoints[indB];

                            triangle.meshPoints.Add(vA);

                            BaseComponent.MeshEdge me = ar_meshEdgeRef[j];

                            if (me.meshFaceA == null)
                            {
                                me.meshFaceA = triangle;
                                ar_newMeshEdges.Add(me);

                                // Only edges that gain their first face here are listed on their
                                // points' meshEgdes and later turned into Edge objects.
                                vA.meshEgdes.Add(me);
                                vB.meshEgdes.Add(me);
                            }
                            else
                            {
                                me.meshFaceB = triangle;
                            }

                            triangle.meshEdges.Add(me);
                        }
                    }
                    else
                    {
                        // 2. All other Triangle
                        MeshFace triangle = new MeshFace();
                        ar_meshFaces.Add(triangle);
                        ar_newToOldMapping[polyIndex] = ar_meshFaces.Count - 1;

                        // For each side whose edge already has two faces, the point at the end of
                        // that side is cloned, at most once per corner. Example: for face [0, 1,
                        // 2] with side 1-2 full, point 2 is cloned, and both sides touching the
                        // clone, 1-2' and 2'-0, get fresh edges.
                        MeshPoint[] inputPoints = new MeshPoint[faceIndices.Length];
                        MeshPoint[] newPoints = new MeshPoint[faceIndices.Length];

                        int[] meshPointIndices = new int[faceIndices.Length];
                        faceIndices.CopyTo(meshPointIndices, 0);

                        for (int j = 0; j < faceIndices.Length; j++)
                        {
                            inputPoints[j] = (MeshPoint)ar_meshPoints[faceIndices[j]];

                            if (ar_isEdgeOutside[j])
                            {
                                if (newPoints[(j + 1) % faceIndices.Length] == null)
                                {
                                    MeshPoint meshPoint = ((MeshPoint)ar_meshPoints[faceIndices[(j + 1) % faceIndices.Length]]).Clone();

                                    newPoints[(j + 1) % faceIndices.Length] = meshPoint;
                                    ar_newMeshPoints.Add(meshPoint);

                                    // The clone's index is the position it will take once
                                    // ar_newMeshPoints is appended to ar_meshPoints. Example: with
                                    // 8 points, this face's first clone gets 8 + 1 - 1 = 8 and a
                                    // second clone gets 9.
                                    meshPointIndices[(j + 1) % faceIndices.Length] = ar_meshPoints.Count + ar_newMeshPoints.Count - 1;
                                }
                            }
                        }

                        // Writes the redirected indices back into the caller's face array.
                        meshPointIndices.CopyTo(faceIndices, 0);

                        MeshPoint[] trianglePoints = new MeshPoint[faceIndices.Length];

                        for (int j = 0; j < faceIndices.Length; j++)
                        {
                            // Each corner uses its clone when one was made, otherwise the original
                            // point.
                            trianglePoints[j] = newPoints[j] != null ? newPoints[j] : inputPoints[j];
                        }

                        for (int j = 0; j < faceIndices.Length; j++)
                        {
                            MeshPoint vA = trianglePoints[j];
                            MeshPoint vB = trianglePoints[(j + 1) % faceIndices.Length];

                            triangle.meshPoints.Add(vA);

                            BaseComponent.MeshEdge me;

                            // A side touching a clone gets a brand-new edge whose only face is
                            // this one. Other sides reuse their looked-up edge under the same
                            // first-or-second-face rule as the branch above.
                            if (newPoints[j] != null || newPoints[(j + 1) % faceIndices.Length] != null)
                            {
                                me = new BaseComponent.MeshEdge();
                                me.meshPointA = vA;
                                me.meshPointB = vB;
                                me.meshFaceA = triangle;
                                me.meshFaceB = null;

                                ar_newMeshEdges.Add(me);

                                vA.meshEgdes.Add(me);
                                vB.meshEgdes.Add(me);
                            }
                            else
                            {
                                // we are still inside the mesh
                                me = ar_meshEdgeRef[j];

                                if (me.meshFaceA == null)
                                {
                                    me.meshPointA = vA;
                                    me.meshPointB = vB;
                                    me.meshFaceA = triangle;
                                    me.meshFaceB = null;

                                    ar_newMeshEdges.Add(me);

                                    vA.meshEgdes.Add(me);
                                    vB.meshEgdes.Add(me);
                                }
                                else
                                {
                                    me = ar_meshEdgeRef[j];
                                    me.meshFaceB = triangle;
                                }
                            }

                            triangle.meshEdges.Add(me);
                        }
                    }

                    // Appending only after the face is finished makes the new points' list
                    // positions match the indices computed for them.
                    foreach (object obj in ar_newMeshEdges)
                        ar_meshEdges.Add(obj);

                    foreach (object obj in ar_newMeshPoints)
                        ar_meshPoints.Add(obj);
                }

                // convert to vertex groups:
                component.ExpandVertexArray(ar_meshPoints.Count);
                // Creates one Vertex per mesh point, clones included, in list order and links it
                // back to its point, so ar_Vertexs[i] belongs to ar_meshPoints[i].
                ArrayList ar_Vertexs = new ArrayList();

                for (int i = 0; i < ar_meshPoints.Count; i++)
                {
                    Vertex vert = new Vertex(component);
                    component.AddVertexIntoArray(vert);
                    ar_Vertexs.Add(vert);

                    ((MeshPoint)ar_meshPoints[i]).vertex = vert;
                    
                    if (ar_vIndexMap != null)
                        ar_vIndexMap.Add(((MeshPoint)ar_meshPoints[i]).sourcePointIndex);
                }

                // Edge objects are created only for the collected edges, and each one is linked
                // back to its MeshEdge.
                component.ExpandEdgeArray(ar_meshEdges.Count);

                for (int i = 0; i < ar_meshEdges.Count; i++)
                {
                    Edge edge = new Edge(component);
                    component.AddEdgeIntoArray(edge);
                    ((BaseComponent.MeshEdge)ar_meshEdges[i]).edge = edge;
                }

                // Polygons are built in input face order, skipping dropped faces. Each side added
                // one point and one edge to its MeshFace, so the two lists pair up index by index.
                component.ExpandPolyArray(arFaceIndices.Count);

                for (int polyIndex = 0; polyIndex < arFaceIndices.Count; polyIndex++)
                {
                    if (ar_newToOldMapping[polyIndex] == -1)
                        continue;

                    MeshFace meshFace = (MeshFace)ar_meshFaces[ar_newToOldMapping[polyIndex]];

                    Polygon poly = new Polygon(component);
                    component.AddPolyIntoArray(poly);
                    meshFace.poly = poly;

                    for (int k = 0; k < meshFace.meshPoints.Count; k++)
                    {
                        BasePolygon.AddVertex(poly, ((MeshPoint)meshFace.meshPoints[k]).vertex);
                        BasePolygon.AddEdge(poly, ((BaseComponent.MeshEdge)meshFace.meshEdges[k]).edge);
                    }
                }

                // Fills the component's edge geometry table with the vertex indices of both ends
                // and the polygon index on each side. A side gets -1 when the edge has no face
                // there or that face has no polygon.
                for (int meshEdgeIndex = 0; meshEdgeIndex < ar_meshEdges.Count; meshEdgeIndex++)
                {
                    BaseEdge edge = ((BaseComponent.MeshEdge)ar_meshEdges[meshEdgeIndex]).edge;

                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = ((BaseComponent.MeshEdge)ar_meshEdges[meshEdgeIndex]).meshPointA.vertex.vertexIndexInArray;
                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = ((BaseComponent.MeshEdge)ar_meshEdges[meshEdgeIndex]).meshPointB.vertex.vertexIndexInArray;

                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA = (((BaseComponent.MeshEdge)ar_meshEdges[meshEdgeIndex]).meshFaceA != null && ((BaseComponent.MeshEdge)ar_meshEdges[meshEdgeIndex]).meshFaceA.poly != null) ? ((BaseComponent.MeshEdge)ar_meshEdges[meshEdgeIndex]).meshFaceA.poly.polyIndexInArray : -1;
                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB = (((BaseComponent.MeshEdge)ar_meshEdges[meshEdgeIndex]).meshFaceB != null && ((BaseComponent.MeshEdge)ar_meshEdges[meshEdgeIndex]).meshFaceB.poly != null) ? ((BaseComponent.MeshEdge)ar_meshEdges[meshEdgeIndex]).meshFaceB.poly.polyIndexInArray : -1;
                }

                // For each vertex, attaches the edges listed on its point and stores the scaled
                // position. It then builds one smooth group over all polygons reached through
                // those edges, with the point's normal, and one attaching group over the polygons
                // of its smooth groups, with the point's u and v. The edges must be attached
                // first, since both polygon sets are read back from them.
                for (int i = 0; i < ar_meshPoints.Count; i++)
                {
                    BaseVertex vertex = (BaseVertex)ar_Vertexs[i];

                    foreach (BaseComponent.MeshEdge meshEdge in ((MeshPoint)ar_meshPoints[i]).meshEgdes)
                    {
                        BaseVertex.AddEdge(vertex, meshEdge.edge);
                    }

                    vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = ((MeshPoint)ar_meshPoints[i]).vPos;
                    {
                        ArrayList ar_relatedPolys = BaseVertex.GetAllPolysFromEdges(vertex);
                        {
                            VertexSmoothGroup vertexSmoothGroup = new VertexSmoothGroup();
                            VertexSmoothGroup.AssignPolys(ref vertexSmoothGroup, ar_relatedPolys);
                            vertexSmoothGroup.normal = ((MeshPoint)ar_meshPoints[i]).vNormal;

                            BaseVertex.AddSmoothGroup(vertex, ref vertexSmoothGroup);

                            ar_relatedPolys = BaseVertex.GetAllPolysFromSmoothGroups(vertex);
                            {
                                VertexAttachingGroup vertexAttachingGroup = new VertexAttachingGroup();
                                VertexAttachingGroup.AssignPolys(ref vertexAttachingGroup, ar_relatedPolys);
                                vertexAttachingGroup.u = ((MeshPoint)ar_meshPoints[i]).u;
                                vertexAttachingGroup.v = ((MeshPoint)ar_meshPoints[i]).v;

                                BaseVertex.AssignAttachingGroup(vertex, ref vertexAttachingGroup);
                            }
                        }
                    }
                }

                ar_meshEdges = null;
                ar_meshFaces = null;
                degeneratedFaceRemovalFlags = null;

                // One list per used source point. Each created vertex is added to the slot given
                // by its point's sourcePointIndex minus iOffsetStart; for example, with
                // iOffsetStart 3, source point 5 goes to slot 2.
                vertexMappings = new ArrayList[numPoints];

                for (int i = 0; i < numPoints; i++)
                    vertexMappings[i] = new ArrayList();

                for (int i = 0; i < ar_Vertexs.Count; i++)
                {
                    MeshPoint meshPoint = (MeshPoint)ar_meshPoints[i];

                    vertexMappings[meshPoint.sourcePointIndex - iOffsetStart].Add(i);
                }

                faceMappings = ar_newToOldMapping;

                // Called once all vertices, edges and polygons are wired.
                component.TidyUpSubobjectArrays();
            }

            /// <summary>
            /// Follows the same input rules as the method above, but its points, edges and faces
            /// refer to each other by array index. The rows of the jagged arFaceIndices are rebased
            /// in place. vertexMappings is an array supplied by the caller; when it is not null, it
            /// is filled with one vertex index per used source point. No point is cloned, so a side
            /// that finds no matching edge slot with a free face throws.
            /// </summary>
            private static void ConstructComponentGeometryContent_OBJ_New(BaseComponent component,
                                                                          float scale,
                                                                          Vector3[] points,
                                                                          ArrayList ar_vIndexMap,
                                                                          Vector3[] normals,
                                                                          int[][] arFaceIndices,
                                                                          bool checkPositionRange,
                                                                          int[] vertexMappings,
                                                                          out int[] faceMappings)
            {
                int iOffsetStart = 0;
                int numPoints = points.Length;

                if (checkPositionRange)
                {
                    int minIndex = Int32.MaxValue;
                    int maxIndex = Int32.MinValue;

                    for (int i = 0; i < arFaceIndices.Length; i++)
                    {
                        int [] faceIndices = arFaceIndices[i];

                        for (int j = 0; j < faceIndices.Length; j++)
                        {
                            if (faceIndices[j] < minIndex)
                                minIndex = faceIndices[j];

                            if (faceIndices[j] > maxIndex)
                                maxIndex = faceIndices[j];
                        }
                    }
                    
                    iOffsetStart = Math.Max(0, Math.Min(points.Length - 1, minIndex));
                    numPoints = (int)Math.Max(0L, Math.Min((long)points.Length - iOffsetStart, (long)maxIndex - iOffsetStart + 1));

                    if (iOffsetStart > 0)
                    {
                        for (int i = 0; i < arFaceIndices.Length; i++)
                        {
                            int[] faceIndices = arFaceIndices[i];

                            for (int j = 0; j < faceIndices.Length; j++)
                                faceIndices[j] -= iOffsetStart;
                        }
                    }
                }

                // Each side of each face can fill at most one edge slot, so the sum of face
                // lengths bounds the edge array. Example: faces of 3 and 4 indices give 7 slots,
                // and slots left over by skipped faces stay unused at the end.
                int numMeshEdges = 0;

                // calculate the number of edges, that are possible to be added 
                for (int i = 0; i < arFaceIndices.Length; i++)
                {
                    int[] faceIndices = arFaceIndices[i];

                    numMeshEdges += faceIndices.Length;
                }

                MeshEdge_New[] ar_meshEdges = new MeshEdge_New[numMeshEdges];
                // From here numMeshEdges counts the slots filled so far.
                numMeshEdges = 0;

                // Entry i - iOffsetStart holds source point i, so entries line up with the rebased
                // face indices.
                MeshPoint_New[] ar_meshPoints = new MeshPoint_New[numPoints];

                for (int i = iOffsetStart; i < (iOffsetStart + numPoints); i++)
                {
                    ar_meshPoints[i - iOffsetStart].sourcePointIndex = i;
                    ar_meshPoints[i - iOffsetStart].vPos = scale * points[i];

                    if (normals != null)
                        ar_meshPoints[i - iOffsetStart].vNormal = normals[i];
                }

                // The array has room for every input face; numMeshFaces counts the ones actually
                // filled.
                MeshFace_New[] ar_meshFaces = new MeshFace_New[arFaceIndices.Length];
                int numMeshFaces = 0;

                bool[] degeneratedFaceRemovalFlags = new bool[arFaceIndices.Length];

                for (int polyIndex = 0; polyIndex < arFaceIndices.Length; polyIndex++)
                {
                    int[] faceIndices = arFaceIndices[polyIndex];
                    if (faceIndices.Length < 3)
                    {
                        degeneratedFaceRemovalFlags[polyIndex] = true;
                        continue;
                    }

                    bool higherFlag = true;
                    for (int j = 0; j < faceIndices.Length; j++)
                    {
                        int vertIndex = faceIndices[j];

                        if (vertIndex < 0 || vertIndex >= ar_meshPoints.Length)
                        {
                            higherFlag = false;
                            break;
                        }
                    }
                    if (!higherFlag)
                    {
                        degeneratedFaceRemovalFlags[polyIndex] = true;
                        continue;
                    }

                    // Fills one slot per side with both endpoint indices and no faces yet, where
                    // -1 means unassigned, and lists the slot on both endpoint points.
                    for (int j = 0; j < faceIndices.Length; j++)
                    {
                        int indexA = faceIndices[j + 0];
                        int indexB = faceIndices[(j + 1) % faceIndices.Length];

                        ar_meshEdges[numMeshEdges].meshPointA = indexA;
                        ar_meshEdges[numMeshEdges].meshPointB = indexB;
                        ar_meshEdges[numMeshEdges].meshFaceA = -1;
                        ar_meshEdges[numMeshEdges].meshFaceB = -1;

                        MeshPoint_New.AddEdge(ref ar_meshPoints[indexA], numMeshEdges);
                        MeshPoint_New.AddEdge(ref ar_meshPoints[indexB], numMeshEdges);

                        numMeshEdges++;
                    }


                    // 1. check if face has pointIndicies == equal:
                    for (int j = 0; j < faceIndices.Length; j++)
                    {
                        int indexA = faceIndices[j];

                        for (int k = j + 1; k < faceIndices.Length; k++)
                        {
                            int indexB = faceIndices[k];

                            // As in the first method, a repeated index flags the face after its
                            // edge slots were already registered.
                            if (indexA == indexB)
                            {
                                degeneratedFaceRemovalFlags[polyIndex] = true;
                                break;
                            }
                        }
                        if (degeneratedFaceRemovalFlags[polyIndex])
                            break;
                    }
                }

                int[] ar_newToOldMapping = new int[arFaceIndices.Length];

                for (int polyIndex = 0; polyIndex < ar_newToOldMapping.Length; polyIndex++)
                {
                    int[] faceIndices = (int[])arFaceIndices[polyIndex];


                    ar_newToOldMapping[polyIndex] = -1;

                    if (degeneratedFaceRemovalFlags[polyIndex])
                        continue;

                    int[] ar_meshEdgeRef = new int[faceIndices.Length];

                    // For each side, scans the edge slots listed on the starting point for one
                    // that touches the next point and still has a free face slot. When several
                    // match, the last one listed wins.
                    for (int j = 0; j < faceIndices.Length; j++)
                    {
                        if (faceIndices[j + 0] == faceIndices[(j + 1) % faceIndices.Length])
                            throw new System.Exception();

                        int indexE = -1;

                        foreach (int edgeIndex in MeshPoint_New.GetEdges(ref ar_meshPoints[faceIndices[j + 0]]))
                        {
                            if (ar_meshEdges[edgeIndex].meshPointA == faceIndices[(j + 1) % faceIndices.Length] || ar_meshEdges[edgeIndex].meshPointB == faceIndices[(j + 1) % faceIndices.Length])
                            {
                                if (ar_meshEdges[edgeIndex].meshFaceA == -1 || ar_meshEdges[edgeIndex].meshFaceB == -1)
                                {
                                    indexE = edgeIndex;
                                }
                            }
                        }
                        
                        // Without such a slot the side cannot be attached, and an exception is
                        // thrown.
                        if (indexE == -1)
                            throw new System.Exception();

                        ar_meshEdgeRef[j] = indexE;
                    }

                    // Surviving faces are numbered consecutively in ar_meshFaces, and that number
                    // goes into the face mapping.
                    ar_newToOldMapping[polyIndex] = numMeshFaces;

                    for (int j = 0; j < faceIndices.Length; j++)
                    {
                        int indA = faceIndices[j + 0];

                        MeshFace_New.AddPoint(ref ar_meshFaces[numMeshFaces], indA);

                        // A slot's first face fills meshFaceA and its second fills meshFaceB; the
                        // lookup above ensures one of them is still -1.
                        if (ar_meshEdges[ar_meshEdgeRef[j]].meshFaceA == -1)
                            ar_meshEdges[ar_meshEdgeRef[j]].meshFaceA = numMeshFaces;
                        else
                            ar_meshEdges[ar_meshEdgeRef[j]].meshFaceB = numMeshFaces;

                        MeshFace_New.AddEdge(ref ar_meshFaces[numMeshFaces], ar_meshEdgeRef[j]);
                    }

                    numMeshFaces++;
                }

                component.ExpandVertexArray(ar_meshPoints.Length);

                for (int i = 0; i < ar_meshPoints.Length; i++)
                {
                    Vertex vert = new Vertex(component);
                    component.AddVertexIntoArray(vert);
                    // Stores the component's own index for the vertex, so later steps find it
                    // through component.ar_Vertexs.
                    ar_meshPoints[i].vertex = vert.vertexIndexInArray;

                    if (ar_vIndexMap != null)
                        ar_vIndexMap.Add(ar_meshPoints[i].sourcePointIndex);
                }

                // Only slots that received a face become Edge objects. This count sizes
                // ExpandEdgeArray, and unused slots are skipped here and in every later loop.
                numMeshEdges = 0;

                for (int i = 0; i < ar_meshEdges.Length; i++)
                {
                    if (ar_meshEdges[i].meshFaceA != -1)
                        numMeshEdges++;
                }

                component.ExpandEdgeArray(numMeshEdges);

                for (int i = 0; i < ar_meshEdges.Length; i++)
                {
                    if (ar_meshEdges[i].meshFaceA != -1)
                    {
                        Edge edge = new Edge(component);
                        component.AddEdgeIntoArray(edge);
                        // Records the component's edge index in the slot.
                        ar_meshEdges[i].edge = edge.edgeIndexInArray;
                    }
                }

                component.ExpandPolyArray(arFaceIndices.Length);

                for (int polyIndex = 0; polyIndex < arFaceIndices.Length; polyIndex++)
                {
                    if (ar_newToOldMapping[polyIndex] == -1)
                        continue;

                    // Each side added one point index and one edge index to the face, so both
                    // arrays have the face's length and pair up by position.
                    int[] meshPoints = MeshFace_New.GetPoints(ref ar_meshFaces[ar_newToOldMapping[polyIndex]]);                    
                    int[] meshEdges =  MeshFace_New.GetEdges(ref ar_meshFaces[ar_newToOldMapping[polyIndex]]);

                    Polygon poly = new Polygon(component);
                    component.AddPolyIntoArray(poly);
                    ar_meshFaces[ar_newToOldMapping[polyIndex]].poly = poly.polyIndexInArray;

                    for (int k = 0; k < meshPoints.Length; k++)
                    {
                        BasePolygon.AddVertex(poly, component.ar_Vertexs[ar_meshPoints[meshPoints[k]].vertex]);
                        BasePolygon.AddEdge(poly,  component.ar_Edges [ar_meshEdges[meshEdges[k]].edge]);
                    }
                }

                for (int meshEdgeIndex = 0; meshEdgeIndex < ar_meshEdges.Length; meshEdgeIndex++)
                {
                    if (ar_meshEdges[meshEdgeIndex].meshFaceA == -1)
                        continue;

                    BaseEdge edge = component.ar_Edges [ar_meshEdges[meshEdgeIndex].edge];

                    // Writes the end vertex indices and the polygon indices of up to two faces;
                    // polyB stays -1 for an edge with only one face.
                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = ar_meshPoints[ar_meshEdges[meshEdgeIndex].meshPointA].vertex;
                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = ar_meshPoints[ar_meshEdges[meshEdgeIndex].meshPointB].vertex;
                    
                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA = ar_meshEdges[meshEdgeIndex].meshFaceA != -1 ? ar_meshFaces[ar_meshEdges[meshEdgeIndex].meshFaceA].poly : -1;
                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB = ar_meshEdges[meshEdgeIndex].meshFaceB != -1 ? ar_meshFaces[ar_meshEdges[meshEdgeIndex].meshFaceB].poly : -1;
                }

                for (int i = 0; i < ar_meshPoints.Length; i++)
                {
                    // Pairs mesh point i with component.ar_Vertexs[i] and attaches only edges that
                    // received a face. It then builds the smooth group with the point's normal,
                    // and the attaching group, in the same order as the first method.
                    BaseVertex vertex = component.ar_Vertexs [i];

                    foreach (int edgeIndex in MeshPoint_New.GetEdges (ref ar_meshPoints[i]))
                    {
                        if (ar_meshEdges[edgeIndex].meshFaceA != -1)
                            BaseVertex.AddEdge(vertex, component.ar_Edges [ar_meshEdges[edgeIndex].edge]);
                    }

                    vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = ar_meshPoints[i].vPos;
                    {
                        ArrayList ar_relatedPolys = BaseVertex.GetAllPolysFromEdges(vertex);
                        {
                            VertexSmoothGroup vertexSmoothGroup = new VertexSmoothGroup();
                            VertexSmoothGroup.AssignPolys(ref vertexSmoothGroup, ar_relatedPolys);
                            vertexSmoothGroup.normal = ar_meshPoints[i].vNormal;

                            BaseVertex.AddSmoothGroup(vertex, ref vertexSmoothGroup);

                            ar_relatedPolys = BaseVertex.GetAllPolysFromSmoothGroups(vertex);
                            {
                                VertexAttachingGroup vertexAttachingGroup = new VertexAttachingGroup();
                                VertexAttachingGroup.AssignPolys(ref vertexAttachingGroup, ar_relatedPolys);

                                BaseVertex.AssignAttachingGroup(vertex, ref vertexAttachingGroup);
                            }
                        }
                    }
                }
                
                // Each entry of the caller's array, indexed by source point minus iOffsetStart,
                // receives the index of the vertex built from that point.
                if (vertexMappings != null)
                {
                    for (int i = 0; i < component.ar_Vertexs.Length; i++)
                    {
                        vertexMappings[ar_meshPoints[i].sourcePointIndex - iOffsetStart] = i;
                    }
                }

                ar_meshPoints = null;
                ar_meshFaces = null;
                degeneratedFaceRemovalFlags = null;
                ar_meshEdges = null;

                // faceMappings maps each input face to its position in ar_meshFaces, or to -1 when
                // the face was dropped.
                faceMappings = ar_newToOldMapping;
                component.TidyUpSubobjectArrays();
            }
        }
    }
}
