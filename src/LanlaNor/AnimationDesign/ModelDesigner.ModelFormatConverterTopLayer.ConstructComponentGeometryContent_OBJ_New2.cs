/*
 * Turns an indexed polygon list into the vertex, edge and polygon arrays of a BaseComponent.
 * ConstructComponentGeometryContent_OBJ_New2 first scales the points into working mesh points. It
 * then finds faces whose corner ring visits one vertex more than once, cuts them into loops with
 * Util.DividPolygon and rewrites the face, normal-index and UVW-index arrays through their ref
 * parameters. Next it makes one edge entry per face side, lets faces claim those entries so
 * neighbours can share them, and skips faces that are too short, out of range or still repeat a
 * vertex. Last it creates the component's vertices, edges and polygons and reports vertex and face
 * mappings.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

using static LanlaNor.My3DUtil;
using static LanlaNor.AnimationDesign.ModelDesigner;



namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {

        public partial class ModelFormatConverterTopLayer
        {

     

            //  This is the FreeModelPoly version of ConstructComponentGeometryContent_OBJ_New
            private static void ConstructComponentGeometryContent_OBJ_New2(BaseComponent component,
                float scale, Vector3[] points, Vector3[] colors, ArrayList ar_vIndexMap,
                Vector3[] normals, ref FaceInts[] arFaceIndices, ref FaceInts[] arFaceNormals, ref FaceInts[] arFaceUVWs,
                bool checkPositionRange, int[] vertexMappings, out int[] faceMappings)
            {

                #region Divid fan shape faces into multiple faces if there are co-normal boundary edges

                // startIndex is zero, so working point j is built from points[j] and its
                // sourcePointIndex equals j; the vertexMappings write at the end subtracts
                // startIndex again, so the two uses must stay in step.
                int startIndex = 0;
                int numPoints = points.Length;

                //  Create mesh vertexs
                MeshPoint_New[] ar_meshVerts = new MeshPoint_New[numPoints];
                // Each working point gets the scaled position. For example, scale 0.01 turns (100,
                // 0, 50) into (1, 0, 0.5). The source index is kept so the created vertex can be
                // traced back to its input point.
                for (int i = startIndex; i < startIndex + numPoints; i++)
                {
                    int j = i - startIndex;
                    ar_meshVerts[j].sourcePointIndex = i;
                    ar_meshVerts[j].vPos = scale * points[i];

                    // Colors and normals are read at the same index only when the array exists and
                    // is long enough. Otherwise the element keeps its default zero vector, which
                    // later gives a black vertex color and a zero normal.
                    if (colors != null && j < colors.Length)
                    {
                        ar_meshVerts[j].vColor = colors[j];
                    }
                    if (normals != null && j < normals.Length)
                    {
                        ar_meshVerts[j].vNormal = normals[j];
                    }
                }

                // ar_bDividFace marks faces whose ring revisits a vertex. ar_DividedFaces_XXX
                // collects the replacement pieces of all such faces as lists of mesh vertex
                // indices, and only these pieces decide whether the face arrays get rebuilt.
                bool[] ar_bDividFace = new bool[arFaceIndices.Length];
                ArrayList ar_DividedFaces_XXX = new ArrayList();
                // ringCenter and ringNormal are declared once outside the face loop and handed by
                // ref to GetRingPointsCenterAndNormal for each flagged face.
                Vector3 ringCenter = default, ringNormal = default;
                for (int i_traingleAfterDivid = 0; i_traingleAfterDivid < arFaceIndices.Length; i_traingleAfterDivid++)
                {

                    // Compares every pair of corners of the face. The first repeated vertex index
                    // flags the face and ends both loops early, so no further pairs are checked.
                    // For corners 5,7,9,5 the pair at positions 0 and 3 matches.
                    for (int i_pointIndx = 0; i_pointIndx < arFaceIndices[i_traingleAfterDivid].numCount; i_pointIndx++)
                    {
                        int w_pointIndex;


                        // Corners 0 to 3 live in point0..point3, and any further corner sits in
                        // the points list at its position minus four, so corner 6 is points[2].
                        // The same switch recurs wherever the method reads a corner of a FaceInts.
                        switch (i_pointIndx)
                        {
                            case 0:
                                w_pointIndex = arFaceIndices[i_traingleAfterDivid].point0;
                                break;
                            case 1:
                                w_pointIndex = arFaceIndices[i_traingleAfterDivid].point1;
                                break;
                            case 2:
                                w_pointIndex = arFaceIndices[i_traingleAfterDivid].point2;
                                break;
                            case 3:
                                w_pointIndex = arFaceIndices[i_traingleAfterDivid].point3;
                                break;
                            default:
                                w_pointIndex = (int)arFaceIndices[i_traingleAfterDivid].points[i_pointIndx - 4];
                                break;
                        }


                        for (int k_traingleNumberSubsequent3 = i_pointIndx + 1; k_traingleNumberSubsequent3 < arFaceIndices[i_traingleAfterDivid].numCount; k_traingleNumberSubsequent3++)
                        {
                            int w_pointIndex_2;
                            switch (k_traingleNumberSubsequent3)
                            {
                                case 0:
                                    w_pointIndex_2 = arFaceIndices[i_traingleAfterDivid].point0;
                                    break;
                                case 1:
                                    w_pointIndex_2 = arFaceIndices[i_traingleAfterDivid].point1;
                                    break;
                                case 2:
                                    w_pointIndex_2 = arFaceIndices[i_traingleAfterDivid].point2;
                                    break;
                                case 3:
                                    w_pointIndex_2 = arFaceIndices[i_traingleAfterDivid].point3;
                                    break;
                                default:
                                    w_pointIndex_2 = (int)arFaceIndices[i_traingleAfterDivid].points[k_traingleNumberSubsequent3 - 4];
                                    break;
                            }

                            if (w_pointIndex == w_pointIndex_2)
                            {
                                ar_bDividFace[i_traingleAfterDivid] = true;

                                break;
                            }
                        }

                        // Leaves the outer corner loop as soon as the inner loop has flagged the
                        // face.
                        if (ar_bDividFace[i_traingleAfterDivid])
                            break;
                    }

                    // A flagged face is unfolded into a local frame and turned into a ring of
                    // holders with one holder per distinct vertex. Loops that start and end at a
                    // repeated holder are then cut out and passed on for division.
                    if (ar_bDividFace[i_traingleAfterDivid])  // D i v i d     F a c e
                    {

                        // Collects the scaled corner positions in ring order. A repeated vertex
                        // appears once per visit, so a five-corner face always gives five
                        // positions.
                        Vector3[] ar_polyPoints = new Vector3[arFaceIndices[i_traingleAfterDivid].numCount];
                        for (int i_pointIndx = 0; i_pointIndx < arFaceIndices[i_traingleAfterDivid].numCount; i_pointIndx++)
                        {

                            int w_pointIndex;
                            switch (i_pointIndx)
                            {
                                case 0:
                                    w_pointIndex = arFaceIndices[i_traingleAfterDivid].point0;
                                    break;
                                case 1:
                                    w_pointIndex = arFaceIndices[i_traingleAfterDivid].point1;
                                    break;
                                case 2:
                                    w_pointIndex = arFaceIndices[i_traingleAfterDivid].point2;
                                    break;
                                case 3:
                                    w_pointIndex = arFaceIndices[i_traingleAfterDivid].point3;
                                    break;
                                default:
                                    w_pointIndex = (int)arFaceIndices[i_traingleAfterDivid].points[i_pointIndx - 4];
                                    break;
                            }

                            ar_polyPoints[i_pointIndx] = ar_meshVerts[w_pointIndex].vPos;
                        }


                        // The ringCenter and ringNormal left in the ref arguments by
                        // GetRingPointsCenterAndNormal build the unfolding frame below.
                        GetRingPointsCenterAndNormal(ar_polyPoints, ref ringCenter, ref ringNormal);

                        
                        // SlimDX uses row vectors, so with its translation row M41-M43 set to the
                        // ring centre this matrix maps the local origin to the centre. Inverting
                        // it gives the map from world positions into that frame, and the ring
                        // centre lands at the origin.
                        Matrix view = BuildMatrixFromYAxis(ringNormal);

                        view.M41 = ringCenter.X;
                        view.M42 = ringCenter.Y;
                        view.M43 = ringCenter.Z;
                        view = Matrix.Invert(view);




                        // holderToVertex maps each holder back to its mesh vertex index. It is
                        // what turns the holder lists returned by the division back into vertex
                        // indices for new faces.
                        Hashtable holderToVertex = new Hashtable();


                        // ar_cutPoints and ar_vertIndex_cutpoints are parallel lists: position k
                        // holds a holder and the vertex index it stands for. They are searched
                        // with Contains and IndexOf, which compare the boxed vertex index values.
                        ArrayList ar_cutPoints = new ArrayList();
                        ArrayList ar_vertIndex_cutpoints = new ArrayList();
                        ArrayList ringHolders = new ArrayList();
                        // ar_SplitHelpers gets each holder whose vertex is met a second time. It
                        // is added only once, however often the vertex recurs in the ring.
                        ArrayList ar_SplitHelpers = new ArrayList();
                        // ringHolders is the face ring as holders, with one shared holder per distinct
                        // vertex. For example, corners 5,7,9,5,8 give four holders, and the holder
                        // for 5 appears twice in ringHolders.
                        for (int i_pointIndx = 0; i_pointIndx < arFaceIndices[i_traingleAfterDivid].numCount; i_pointIndx++)
                        {
                            int w_pointIndex;
                            switch (i_pointIndx)
                            {
                                case 0:
                                    w_pointIndex = arFaceIndices[i_traingleAfterDivid].point0;
                                    break;
                                case 1:
                                    w_pointIndex = arFaceIndices[i_traingleAfterDivid].point1;
                                    break;
                                case 2:
                                    w_pointIndex = arFaceIndices[i_traingleAfterDivid].point2;
                                    break;
                                case 3:
                                    w_pointIndex = arFaceIndices[i_traingleAfterDivid].point3;
                                    break;
                                default:
                                    w_pointIndex = (int)arFaceIndices[i_traingleAfterDivid].points[i_pointIndx - 4];
                                    break;
                            }

                            FaceCutPointHolder cutPointHolder;
                            // Seeing a vertex again reuses its first holder, so a repeated corner
                            // becomes one shared object. The reference comparisons further down
                            // depend on that sharing.
                            if (ar_vertIndex_cutpoints.Contains(w_pointIndex))
                            {
                                cutPointHolder = (FaceCutPointHolder)ar_cutPoints[ar_vertIndex_cutpoints.IndexOf(w_pointIndex)];

                                if(!ar_SplitHelpers.Contains(cutPointHolder))
                                    ar_SplitHelpers.Add(cutPointHolder);
                            }
                            else
                            {
                                // A new holder stores the world position wrapped in a
                                // ReferenceVector3, and its position in the unfolded frame
                                // computed with the inverted matrix.
                                cutPointHolder = new FaceCutPointHolder(new FaceCutPoint(null, null));

                                Vector3 vPos = ar_meshVerts[w_pointIndex].vPos;
                                cutPointHolder.vPos_XXX = new ReferenceVector3(vPos);

                                // FaceCut point has reference for vextex in mesh....vPos we beleive
                                cutPointHolder.vPosUnfold = Vector3.TransformCoordinate(vPos, view);

                                
                                ar_cutPoints.Add(cutPointHolder);
                                ar_vertIndex_cutpoints.Add(w_pointIndex);
                                holderToVertex[cutPointHolder] = w_pointIndex;
                            }

                            

                            // ringHolders keeps one entry per corner, in the face's order, so its
                            // length equals the corner count.
                            ringHolders.Add(cutPointHolder);
                        }


                        // Records ring neighbours on each holder, skipping duplicates. A shared
                        // holder collects the neighbours of every visit, so for 5,7,9,5,8 the
                        // holder for 5 ends with the holders for 8, 7 and 9.
                        for (int ringPos = 0; ringPos < ringHolders.Count; ringPos++)
                        {
                            // Adding ringHolders.Count before the modulo keeps the index non-negative
                            // when ringPos is 0.
                            FaceCutPointHolder prevHolder = (FaceCutPointHolder)ringHolders[(ringHolders.Count + ringPos - 1) % ringHolders.Count];
                            FaceCutPointHolder currentHolder = (FaceCutPointHolder)ringHolders[ringPos];
                            FaceCutPointHolder nextHolder = (FaceCutPointHolder)ringHolders[(ringPos + 1) % ringHolders.Count];
                            if (!currentHolder.adjCutPointHolders.Contains(prevHolder))
                            {
                                currentHolder.adjCutPointHolders.Add(prevHolder);
                            }
                            if (!currentHolder.adjCutPointHolders.Contains(nextHolder))
                            {
                                currentHolder.adjCutPointHolders.Add(nextHolder);
                            }
                        }



                        // ar_arDividedFace_XXX collects the loops cut at repeated holders and is
                        // passed, together with the ring and the split helpers, to
                        // Util.DividPolygon.
                        ArrayList ar_arDividedFace_XXX = new ArrayList();
                        // A flagged face always reaches this point with at least one split helper,
                        // since the repeat that flagged it also put its holder into
                        // ar_SplitHelpers.
                        if (ar_SplitHelpers.Count > 0)
                        {
                            ArrayList ar_ordered = new ArrayList();
                            ArrayList ar_orderedIndex = new ArrayList();

                            // ar_ordered lists the helper occurrences in ring order, and
                            // ar_orderedIndex holds their positions in ringHolders. For corners 5,7,9,5,8
                            // the result is [h5, h5] at positions [0, 3].
                            for (int i = 0; i < ringHolders.Count; i++)
                            {

                                // The inner loop stops at the first matching helper, so each ring
                                // position is listed at most once in ar_ordered.
                                for (int j = 0; j < ar_SplitHelpers.Count; j++)
                                {

                                    FaceCutPointHolder ringHolder = (FaceCutPointHolder)ringHolders[i];
                                    FaceCutPointHolder splitHelper = (FaceCutPointHolder)ar_SplitHelpers[j];
                                    if (ringHolder == splitHelper)
                                    {
                                        ar_ordered.Add(ar_SplitHelpers[j]);
                                        ar_orderedIndex.Add(i);
                                        break;
                                    }
                                }
                            }


                            if (ar_ordered.Count > 1)
                            {

                                // Walks consecutive occurrences cyclically. When two neighbours in
                                // ar_ordered are the same holder, the ring stretch from the first
                                // position up to, but not including, the second forms one loop.
                                // For 5,7,9,5,8 this gives [5,7,9] and, wrapping from position 3
                                // back to 0, [5,8]. When different repeated vertices interleave,
                                // such as A, B, A, B, no consecutive pair matches and no loop is
                                // recorded here.
                                for (int i_frequencyOfMeetingFlappingChakraBetweenDistinctDIssociatedFaceCutPointHolderWatchCarefullyBecauseItDoIsntWork = 0; i_frequencyOfMeetingFlappingChakraBetweenDistinctDIssociatedFaceCutPointHolderWatchCarefullyBecauseItDoIsntWork < ar_ordered.Count; i_frequencyOfMeetingFlappingChakraBetweenDistinctDIssociatedFaceCutPointHolderWatchCarefullyBecauseItDoIsntWork++)
                                {

                                    FaceCutPointHolder thisOccurrence = (FaceCutPointHolder)ar_ordered[i_frequencyOfMeetingFlappingChakraBetweenDistinctDIssociatedFaceCutPointHolderWatchCarefullyBecauseItDoIsntWork];

                                    FaceCutPointHolder nextOccurrence = (FaceCutPointHolder)ar_ordered[(i_frequencyOfMeetingFlappingChakraBetweenDistinctDIssociatedFaceCutPointHolderWatchCarefullyBecauseItDoIsntWork + 1) % ar_ordered.Count];

                                    if (thisOccurrence == nextOccurrence)
                                    {
                                        int firstOrderedIndex = (int)ar_orderedIndex[i_frequencyOfMeetingFlappingChakraBetweenDistinctDIssociatedFaceCutPointHolderWatchCarefullyBecauseItDoIsntWork];
                                        int secondOrderedIndex = (int)ar_orderedIndex[(i_frequencyOfMeetingFlappingChakraBetweenDistinctDIssociatedFaceCutPointHolderWatchCarefullyBecauseItDoIsntWork + 1) % ar_orderedIndex.Count];

                                        ArrayList ar_DividedFacewatchingcarefully_XXX = new ArrayList();
                                        ar_arDividedFace_XXX.Add(ar_DividedFacewatchingcarefully_XXX);

                                        // count is the forward distance around the ring, kept
                                        // non-negative by adding the ring length first: (5 + 3 -
                                        // 0) % 5 = 3 and (5 + 0 - 3) % 5 = 2.
                                        int count = (ringHolders.Count + secondOrderedIndex - firstOrderedIndex) % ringHolders.Count;
                                        for (int ii_2 = 0; ii_2 < count; ii_2++)
                                        {
                                            ar_DividedFacewatchingcarefully_XXX.Add(ringHolders[(firstOrderedIndex + ii_2) % ringHolders.Count]);
                                        }
                                    }
                                }

                            }
                        }



                        // D I V I D E
                        ArrayList ar_DividedFaces_REDO = Util.DividPolygon(ringHolders, ar_arDividedFace_XXX, ar_SplitHelpers);


                        // Only a result with two or more pieces adds new faces. Each piece is
                        // turned back into mesh vertex indices through holderToVertex.
                        if (ar_DividedFaces_REDO != null && ar_DividedFaces_REDO.Count > 1)
                        {
                            ar_bDividFace[i_traingleAfterDivid] = true;

                            // Each piece is a list of holders. Looking each holder up in
                            // holderToVertex yields boxed vertex indices, which are unboxed when
                            // the piece is written into a FaceInts further down.
                            foreach (ArrayList ar_single in ar_DividedFaces_REDO)
                            {

                                ArrayList ar_vHs_in_vertex_Index = new ArrayList();
                                ar_DividedFaces_XXX.Add(ar_vHs_in_vertex_Index);

                                foreach (FaceCutPointHolder single_vH in ar_single)
                                {
                                    ar_vHs_in_vertex_Index.Add(holderToVertex[single_vH]);
                                }
                            }
                        }
                    }

                }




                // The face arrays are rebuilt only when at least one piece came back. Otherwise
                // arFaceIndices, arFaceNormals and arFaceUVWs keep their original arrays, and a
                // flagged face is then skipped by the repeated-corner check in the edge pass.
                if (ar_DividedFaces_XXX.Count > 0)
                {

                    // Three lists build the new face, normal-index and UVW-index arrays side by
                    // side, so entry k of each list describes the same face.
                    ArrayList newInitialArray = new ArrayList();
                    ArrayList newInitialArray_arFaceIndices_normals = new ArrayList();
                    ArrayList newInitialArray_arFaceIndices_UVWs = new ArrayList();


                    // Unflagged faces are kept first, in their original order, and pieces are
                    // appended after them. For faces [A, B, C] with B split into B1 and B2, the
                    // new order is A, C, B1, B2, so C moves from index 2 to index 1.
                    for (int i = 0; i < arFaceIndices.Length; i++)
                    {
                        if (!ar_bDividFace[i])
                        {
                            // FaceInts_class wraps the FaceInts so it can sit in the ArrayList,
                            // and it is turned back into a FaceInts through SetValue once all
                            // faces are collected.
                            FaceInts_class keptFace = new FaceInts_class(ref arFaceIndices[i]);
                            newInitialArray.Add(keptFace);

                            if (arFaceNormals != null)
                                newInitialArray_arFaceIndices_normals.Add(arFaceNormals[i]);

                            if (arFaceUVWs != null)
                                newInitialArray_arFaceIndices_UVWs.Add(arFaceUVWs[i]);


                        }
                    }

                    // Each piece becomes a FaceInts whose first four corners fill point0..point3.
                    // The rest go into a points list that is created only for pieces with more
                    // than four corners.
                    foreach (ArrayList ar_vertexIndexes in ar_DividedFaces_XXX)
                    {
                        FaceInts pieceFace;
                        pieceFace = default;
                        pieceFace.numCount = ar_vertexIndexes.Count;
                        for (int i = 0; i < ar_vertexIndexes.Count; i++)
                        {
                            int vertexIndex = (int)ar_vertexIndexes[i];
                            switch (i)
                            {
                                case 0:
                                    pieceFace.point0 = vertexIndex;
                                    break;
                                case 1:
                                    pieceFace.point1 = vertexIndex;
                                    break;
                                case 2:
                                    pieceFace.point2 = vertexIndex;
                                    break;
                                case 3:
                                    pieceFace.point3 = vertexIndex;
                                    break;
                                default:
                                    if (pieceFace.points == null)
                                    {
                                        pieceFace.points = new ArrayList();
                                    }
                                    pieceFace.points.Add(vertexIndex);
                                    break;
                            }
                        }
                        newInitialArray.Add(new FaceInts_class(ref pieceFace));


                        
                        // A piece's normal and UVW index faces are filled with the same vertex
                        // indices as its position corners. Its normal and UVW lookups therefore
                        // follow vertex numbering, not the index lists of the face it came from.
                        if (arFaceNormals != null)
                        {
                            FaceInts pieceNormals;
                            pieceNormals = default;
                            pieceNormals.numCount = ar_vertexIndexes.Count;
                            for (int i = 0; i < ar_vertexIndexes.Count; i++)
                            {
                                int vertexIndex = (int)ar_vertexIndexes[i];
                                switch (i)
                                {
                                    case 0:
                                        pieceNormals.point0 = vertexIndex;
                                        break;
                                    case 1:
                                        pieceNormals.point1 = vertexIndex;
                                        break;
                                    case 2:
                                        pieceNormals.point2 = vertexIndex;
                                        break;
                                    case 3:
                                        pieceNormals.point3 = vertexIndex;
                                        break;
                                    default:
                                        if (pieceNormals.points == null)
                                        {
                                            pieceNormals.points = new ArrayList();
                                        }
                                        pieceNormals.points.Add(vertexIndex);
                                        break;
                                }
                            }
                            newInitialArray_arFaceIndices_normals.Add(pieceNormals);

                        }

                        if (arFaceUVWs != null)
                        {
                            FaceInts pieceUVWs;
                            pieceUVWs = default;
                            pieceUVWs.numCount = ar_vertexIndexes.Count;
                            for (int i = 0; i < ar_vertexIndexes.Count; i++)
                            {
                                int vertexIndex = (int)ar_vertexIndexes[i];
                                switch (i)
                                {
                                    case 0:
                                        pieceUVWs.point0 = vertexIndex;
                                        break;
                                    case 1:
                                        pieceUVWs.point1 = vertexIndex;
                                        break;
                                    case 2:
                                        pieceUVWs.point2 = vertexIndex;
                                        break;
                                    case 3:
                                        pieceUVWs.point3 = vertexIndex;
                                        break;
                                    default:
                                        if (pieceUVWs.points == null)
                                        {
                                            pieceUVWs.points = new ArrayList();
                                        }
                                        pieceUVWs.points.Add(vertexIndex);
                                        break;
                                }
                            }

                            newInitialArray_arFaceIndices_UVWs.Add(pieceUVWs);


                        }

                    }

                    // Writes the rebuilt lists back through the ref parameters, so the caller
                    // receives the new arrays and every later step of this method runs in the new
                    // face order.
                    FaceInts[] ar_NewFaceints = new FaceInts[newInitialArray.Count];
                    for (int i = 0; i < newInitialArray.Count; i++)
                    {
                        ((FaceInts_class)newInitialArray[i]).SetValue(ref ar_NewFaceints[i]);
                    }
                    arFaceIndices = ar_NewFaceints;

                    // Normal and UVW index arrays are rebuilt only if they were passed in, so a
                    // null array stays null.
                    if (arFaceNormals != null)
                    {
                        FaceInts[] ar_NewFaceIndexNormals = new FaceInts[newInitialArray_arFaceIndices_normals.Count];
                        for (int i = 0; i < newInitialArray_arFaceIndices_normals.Count; i++)
                        {
                            ar_NewFaceIndexNormals[i] = (FaceInts)newInitialArray_arFaceIndices_normals[i];
                        }
                        arFaceNormals = ar_NewFaceIndexNormals;
                    }
                    if (arFaceUVWs != null)
                    {
                        FaceInts[] ar_NewFaceIndexUVWs = new FaceInts[newInitialArray_arFaceIndices_UVWs.Count];
                        for (int i = 0; i < newInitialArray_arFaceIndices_UVWs.Count; i++)
                        {
                            ar_NewFaceIndexUVWs[i] = (FaceInts)newInitialArray_arFaceIndices_UVWs[i];
                        }
                        arFaceUVWs = ar_NewFaceIndexUVWs;
                    }
                }

                #endregion Divide Faces into triangular faces as nessecary...



                // ar_meshFaces is sized for every face but filled only up to meshFaceCount, since
                // skipped faces take no slot.
                MeshFace_New[] ar_meshFaces = new MeshFace_New[arFaceIndices.Length];

                int meshFaceCount = 0;
                //  Create mesh edges based on unique face vertices pairs
                int meshEdgeCount = 0;

                // Each face side gets its own edge entry, so the total corner count bounds the
                // edge array; a quad and a triangle give 7 slots. Entries that no face claims in
                // Mesh pass 3 are not turned into component edges.
                for (int countedFace = 0; countedFace < arFaceIndices.Length; countedFace++)
                {
                    meshEdgeCount += arFaceIndices[countedFace].numCount;
                }
                MeshEdge_New[] ar_meshEdges = new MeshEdge_New[meshEdgeCount];
               
                // meshEdgeCount is reset and reused as the fill cursor for ar_meshEdges.
                meshEdgeCount = 0;

                // ar_bSkipFace marks faces that get no mesh face: fewer than three corners, a
                // corner outside the vertex range, or a repeated corner.
                bool[] ar_bSkipFace = new bool[arFaceIndices.Length];
                //  enumerate faces
                for (int checkedFace = 0; checkedFace < arFaceIndices.Length; checkedFace++)
                {
                    // Faces with fewer than three corners are skipped before any edge entry is
                    // made for them.
                    if (arFaceIndices[checkedFace].numCount < 3)
                    {
                        ar_bSkipFace[checkedFace] = true;
                        continue;
                    }

                    bool validIndices = true;
                    // Every corner must index an existing working point. The first out-of-range or
                    // negative index stops the check and skips the face, again before any edge
                    // entry is made.
                    for (int rangeCorner = 0; rangeCorner < arFaceIndices[checkedFace].numCount; rangeCorner++)
                    {
                        int pointIndex = -1;
                        switch (rangeCorner)
                        {
                            case 0:
                                pointIndex = arFaceIndices[checkedFace].point0;
                                break;
                            case 1:
                                pointIndex = arFaceIndices[checkedFace].point1;
                                break;
                            case 2:
                                pointIndex = arFaceIndices[checkedFace].point2;
                                break;
                            case 3:
                                pointIndex = arFaceIndices[checkedFace].point3;
                                break;
                            default:
                                pointIndex = (int)arFaceIndices[checkedFace].points[rangeCorner - 4];
                                break;
                        }
                        if (pointIndex < 0 || pointIndex >= ar_meshVerts.Length)
                        {
                            validIndices = false;
                            break;
                        }
                    }
                    if (!validIndices)
                    {
                        ar_bSkipFace[checkedFace] = true;
                        continue;
                    }

                    // enumerate face vertex pairs
                    for (int edgeCorner = 0; edgeCorner < arFaceIndices[checkedFace].numCount; edgeCorner++)
                    {
                        int pointIndexA = -1;
                        switch (edgeCorner)
                        {
                            case 0:
                                pointIndexA = arFaceIndices[checkedFace].point0;
                                break;
                            case 1:
                                pointIndexA = arFaceIndices[checkedFace].point1;
                                break;
                            case 2:
                                pointIndexA = arFaceIndices[checkedFace].point2;
                                break;
                            case 3:
                                pointIndexA = arFaceIndices[checkedFace].point3;
                                break;
                            default:
                                pointIndexA = (int)arFaceIndices[checkedFace].points[edgeCorner - 4];
                                break;
                        }
                        int w_pointIndex = -1;

                        
                        
                        // Side k runs from corner k to corner k+1, wrapping to corner 0, so a
                        // triangle 4,6,9 gives entries 4-6, 6-9 and 9-4.
                        int nextCorner = (edgeCorner + 1) % arFaceIndices[checkedFace].numCount;
                        switch (nextCorner)
                        {
                            case 0:
                                w_pointIndex = arFaceIndices[checkedFace].point0;
                                break;
                            case 1:
                                w_pointIndex = arFaceIndices[checkedFace].point1;
                                break;
                            case 2:
                                w_pointIndex = arFaceIndices[checkedFace].point2;
                                break;
                            case 3:
                                w_pointIndex = arFaceIndices[checkedFace].point3;
                                break;
                            default:
                                w_pointIndex = (int)arFaceIndices[checkedFace].points[(edgeCorner + 1) % arFaceIndices[checkedFace].numCount - 4];
                                break;
                        }
                        // Each entry starts with no faces (-1) and is registered on the edge lists
                        // of both end points, which Mesh pass 3 searches.
                        ar_meshEdges[meshEdgeCount].meshPointA = pointIndexA;
                        ar_meshEdges[meshEdgeCount].meshPointB = w_pointIndex;
                        ar_meshEdges[meshEdgeCount].meshFaceA = -1;
                        ar_meshEdges[meshEdgeCount].meshFaceB = -1;
                        MeshPoint_New.AddEdge(ref ar_meshVerts[pointIndexA], meshEdgeCount);
                        MeshPoint_New.AddEdge(ref ar_meshVerts[w_pointIndex], meshEdgeCount);
                        meshEdgeCount++;
                    }
                    // The repeated-corner check runs after this face's edge entries were made, so
                    // a face skipped here still leaves entries behind. They stay without faces,
                    // and are not turned into component edges, unless another face claims them in
                    // Mesh pass 3.
                    for (int firstCorner = 0; firstCorner < arFaceIndices[checkedFace].numCount; firstCorner++)
                    {
                        int pointIndexA = -1;
                        switch (firstCorner)
                        {
                            case 0:
                                pointIndexA = arFaceIndices[checkedFace].point0;
                                break;
                            case 1:
                                pointIndexA = arFaceIndices[checkedFace].point1;
                                break;
                            case 2:
                                pointIndexA = arFaceIndices[checkedFace].point2;
                                break;
                            case 3:
                                pointIndexA = arFaceIndices[checkedFace].point3;
                                break;
                            default:
                                pointIndexA = (int)arFaceIndices[checkedFace].points[firstCorner - 4];
                                break;
                        }
                        for (int laterCorner = firstCorner + 1; laterCorner < arFaceIndices[checkedFace].numCount; laterCorner++)
                        {
                            int pointIndexB = -1;
                            switch (laterCorner)
                            {
                                case 0:
                                    pointIndexB = arFaceIndices[checkedFace].point0;
                                    break;
                                case 1:
                                    pointIndexB = arFaceIndices[checkedFace].point1;
                                    break;
                                case 2:
                                    pointIndexB = arFaceIndices[checkedFace].point2;
                                    break;
                                case 3:
                                    pointIndexB = arFaceIndices[checkedFace].point3;
                                    break;
                                default:
                                    pointIndexB = (int)arFaceIndices[checkedFace].points[laterCorner - 4];
                                    break;
                            }
                            if (pointIndexA == pointIndexB)
                            {
                                ar_bSkipFace[checkedFace] = true;
                                break;
                            }
                        }
                        if (ar_bSkipFace[checkedFace])
                        {
                            break;
                        }
                    }
                }

                #region Mesh pass 3

                //  MeshPass 3 puts faces into mesh and edges in face order building edge array
                int[] faceMappingArray = new int[arFaceIndices.Length];
                // faceMappingArray maps each face of the possibly rebuilt arFaceIndices to its
                // mesh face index, or -1 for a skipped face. Mesh faces are numbered in face order
                // without gaps.
                for (int mappedFace = 0; mappedFace < faceMappingArray.Length; mappedFace++)
                {
                    faceMappingArray[mappedFace] = -1;
                    if (ar_bSkipFace[mappedFace])
                    {
                        continue;
                    }

                    // faceEdgeIndices[k] holds the edge entry chosen for side k, so the face's
                    // edges line up with its corners.
                    int[] faceEdgeIndices = new int[arFaceIndices[mappedFace].numCount];
                    bool[] edgeVisited = new bool[arFaceIndices[mappedFace].numCount];
                    for (int sideCorner = 0; sideCorner < arFaceIndices[mappedFace].numCount; sideCorner++)
                    {
                        edgeVisited[sideCorner] = false;
                        int edgePointA = -1;
                        switch (sideCorner)
                        {
                            case 0:
                                edgePointA = arFaceIndices[mappedFace].point0;
                                break;
                            case 1:
                                edgePointA = arFaceIndices[mappedFace].point1;
                                break;
                            case 2:
                                edgePointA = arFaceIndices[mappedFace].point2;
                                break;
                            case 3:
                                edgePointA = arFaceIndices[mappedFace].point3;
                                break;
                            default:
                                edgePointA = (int)arFaceIndices[mappedFace].points[sideCorner - 4];
                                break;
                        }
                        int edgePointB = -1;
                        int nextCorner = (sideCorner + 1) % arFaceIndices[mappedFace].numCount;
                        switch (nextCorner)
                        {
                            case 0:
                                edgePointB = arFaceIndices[mappedFace].point0;
                                break;
                            case 1:
                                edgePointB = arFaceIndices[mappedFace].point1;
                                break;
                            case 2:
                                edgePointB = arFaceIndices[mappedFace].point2;
                                break;
                            case 3:
                                edgePointB = arFaceIndices[mappedFace].point3;
                                break;
                            default:
                                edgePointB = (int)arFaceIndices[mappedFace].points[(sideCorner + 1) % arFaceIndices[mappedFace].numCount - 4];
                                break;
                        }
                        // Faces with repeated corners were skipped above, so equal end points on a
                        // side lead straight to an exception.
                        if (edgePointA == edgePointB)
                        {
                            throw new Exception();
                        }
                        int foundEdge = -1;

                        // Searches the edges registered on the side's first point for the same
                        // pair in either direction with a free face slot. The loop does not stop
                        // at a match, so the last qualifying entry in that list wins. An entry
                        // that already holds one face still qualifies, which lets two faces
                        // sharing a side end up on the same entry.
                        foreach (int edgeIndex in MeshPoint_New.GetEdges(ref ar_meshVerts[edgePointA]))
                        {
                            if ((ar_meshEdges[edgeIndex].meshPointA == edgePointB && ar_meshEdges[edgeIndex].meshPointB == edgePointA) || (ar_meshEdges[edgeIndex].meshPointA == edgePointA && ar_meshEdges[edgeIndex].meshPointB == edgePointB))
                            {

                                if (ar_meshEdges[edgeIndex].meshFaceA == -1 || ar_meshEdges[edgeIndex].meshFaceB == -1)
                                {
                                    foundEdge = edgeIndex;
                                   
                                }

                            }
                        }

                        // With no free matching entry the whole build stops with an exception,
                        // leaving the component partly unchanged.
                        if (foundEdge == -1)
                        {

                            throw new Exception();
                        }
                        faceEdgeIndices[sideCorner] = foundEdge;
                    }
                    // The mesh face number is assigned only after every side has found an edge
                    // entry.
                    faceMappingArray[mappedFace] = meshFaceCount;
                    for (int polyCorner = 0; polyCorner < arFaceIndices[mappedFace].numCount; polyCorner++)
                    {
                        int facePoint = -1;
                        switch (polyCorner)
                        {
                            case 0:
                                facePoint = arFaceIndices[mappedFace].point0;
                                break;
                            case 1:
                                facePoint = arFaceIndices[mappedFace].point1;
                                break;
                            case 2:
                                facePoint = arFaceIndices[mappedFace].point2;
                                break;
                            case 3:
                                facePoint = arFaceIndices[mappedFace].point3;
                                break;
                            default:
                                facePoint = (int)arFaceIndices[mappedFace].points[polyCorner - 4];
                                break;
                        }
                        int nextCorner = (polyCorner + 1) % arFaceIndices[mappedFace].numCount;
                        switch (nextCorner)
                        {
                            case 0:
                                _ = arFaceIndices[mappedFace].point0;
                                break;
                            case 1:
                                _ = arFaceIndices[mappedFace].point1;
                                break;
                            case 2:
                                _ = arFaceIndices[mappedFace].point2;
                                break;
                            case 3:
                                _ = arFaceIndices[mappedFace].point3;
                                break;
                            default:
                                _ = (int)arFaceIndices[mappedFace].points[(polyCorner + 1) % arFaceIndices[mappedFace].numCount - 4];
                                break;
                        }
                        // Corners and edges are appended in corner order. The first face to use an
                        // edge goes into meshFaceA and the second into meshFaceB.
                        MeshFace_New.AddPoint(ref ar_meshFaces[meshFaceCount], facePoint);
                        if (ar_meshEdges[faceEdgeIndices[polyCorner]].meshFaceA == -1)
                        {
                            ar_meshEdges[faceEdgeIndices[polyCorner]].meshFaceA = meshFaceCount;
                        }
                        else
                        {
                            ar_meshEdges[faceEdgeIndices[polyCorner]].meshFaceB = meshFaceCount;
                        }
                        MeshFace_New.AddEdge(ref ar_meshFaces[meshFaceCount], faceEdgeIndices[polyCorner]);
                    }
                    meshFaceCount++;
                }


                #endregion Mesh passs 3


                #region MeshPass4
                
                // Vertices are created in mesh order. The loop further down reads ar_Vertexs[meshVertexIndex]
                // and the per-vertex info arrays at meshVertexIndex, so it relies on these vertices sitting at
                // positions 0 to n-1 of the component.
                component.ExpandVertexArray(ar_meshVerts.Length);
                for (int createdVertIndex = 0; createdVertIndex < ar_meshVerts.Length; createdVertIndex++)
                {
                    Vertex vertex = new Vertex(component);
                    component.AddVertexIntoArray(vertex);



                    // The component's vertex index is kept on the working point, so polygons and
                    // edges below can refer to component vertex indices.
                    ar_meshVerts[createdVertIndex].vertex = vertex.vertexIndexInArray;
                    // When given, ar_vIndexMap receives the source point index of each created
                    // vertex, in creation order.
                    if (ar_vIndexMap != null)
                    {
                        ar_vIndexMap.Add(ar_meshVerts[createdVertIndex].sourcePointIndex);
                    }
                }
                // Counts the entries that got at least one face. Only those become component
                // edges, and testing meshFaceA is enough because it is filled before meshFaceB.
                meshEdgeCount = 0;


                // EdgeArraySize Sum
                for (int countedEdge = 0; countedEdge < ar_meshEdges.Length; countedEdge++)
                {
                    if (ar_meshEdges[countedEdge].meshFaceA != -1)
                    {
                        meshEdgeCount++;
                    }
                }

                component.ExpandEdgeArray(meshEdgeCount);

                for (int meshEdgeIndex = 0; meshEdgeIndex < ar_meshEdges.Length; meshEdgeIndex++)
                {

                    if (ar_meshEdges[meshEdgeIndex].meshFaceA != -1)
                    {

                        // The working entry keeps the component edge index in its edge field.
                        // Every later read of that field goes through a claimed entry.
                        Edge edge = new Edge(component);
                        component.AddEdgeIntoArray(edge);
                        ar_meshEdges[meshEdgeIndex].edge = edge.edgeIndexInArray;
                    }
                }

                // Capacity covers the full face count, including skipped faces, while only mapped
                // faces create polygons.
                component.ExpandPolyArray(arFaceIndices.Length);
                for (int faceIndex = 0; faceIndex < arFaceIndices.Length; faceIndex++)
                {
                    if (faceMappingArray[faceIndex] != -1)
                    {
                        Polygon polygon = new Polygon(component);
                        component.AddPolyIntoArray(polygon);
                        // The mesh face records its polygon index, so the edge infos below can
                        // turn mesh face numbers into polygon indices.
                        ar_meshFaces[faceMappingArray[faceIndex]].poly = polygon.polyIndexInArray;
                        int polyIndexInArray = polygon.polyIndexInArray;
                        short pointsCount = ar_meshFaces[faceMappingArray[faceIndex]].pointsCount;
                        component.ar_PolyVertexInfos[polyIndexInArray].numVertexs_XXX = pointsCount;
                        component.ar_PolyEdgeInfos[polyIndexInArray].numEdges_XXX = pointsCount;



                        // Polygons with more than four corners keep corners 4 onward in extended
                        // arrays of length count minus four; a hexagon uses two extended slots.
                        if (pointsCount > 4)
                        {
                            component.ar_PolyVertexInfos[polyIndexInArray].vertexsExtended = new int[pointsCount - 4];
                            component.ar_PolyEdgeInfos[polyIndexInArray].edgesExtended = new int[pointsCount - 4];
                        }
                        // Vertex slot k takes the component vertex of corner k, and edge slot k
                        // the component edge of side k, which runs from corner k to corner k+1.
                        for (int cornerSlot = 0; cornerSlot < pointsCount; cornerSlot++)
                        {
                            switch (cornerSlot)
                            {
                                case 0:
                                    component.ar_PolyVertexInfos[polyIndexInArray].vertex0 = ar_meshVerts[ar_meshFaces[faceMappingArray[faceIndex]].point0].vertex;
                                    component.ar_PolyEdgeInfos[polyIndexInArray].edge0 = ar_meshEdges[ar_meshFaces[faceMappingArray[faceIndex]].edge0].edge;
                                    break;
                                case 1:
                                    component.ar_PolyVertexInfos[polyIndexInArray].vertex1 = ar_meshVerts[ar_meshFaces[faceMappingArray[faceIndex]].point1].vertex;
                                    component.ar_PolyEdgeInfos[polyIndexInArray].edge1 = ar_meshEdges[ar_meshFaces[faceMappingArray[faceIndex]].edge1].edge;
                                    break;
                                case 2:
                                    component.ar_PolyVertexInfos[polyIndexInArray].vertex2 = ar_meshVerts[ar_meshFaces[faceMappingArray[faceIndex]].point2].vertex;
                                    component.ar_PolyEdgeInfos[polyIndexInArray].edge2 = ar_meshEdges[ar_meshFaces[faceMappingArray[faceIndex]].edge2].edge;
                                    break;
                                case 3:
                                    component.ar_PolyVertexInfos[polyIndexInArray].vertex3 = ar_meshVerts[ar_meshFaces[faceMappingArray[faceIndex]].point3].vertex;
                                    component.ar_PolyEdgeInfos[polyIndexInArray].edge3 = ar_meshEdges[ar_meshFaces[faceMappingArray[faceIndex]].edge3].edge;
                                    break;
                                default:
                                    component.ar_PolyVertexInfos[polyIndexInArray].vertexsExtended[cornerSlot - 4] = ar_meshVerts[(int)ar_meshFaces[faceMappingArray[faceIndex]].meshPoints[cornerSlot - 4]].vertex;
                                    component.ar_PolyEdgeInfos[polyIndexInArray].edgesExtended[cornerSlot - 4] = ar_meshEdges[(int)ar_meshFaces[faceMappingArray[faceIndex]].meshEdges[cornerSlot - 4]].edge;
                                    break;
                            }
                        }
                    }
                }

                // Edge geometry gets both end vertices and up to two polygons. A side used by only
                // one face keeps polyB at -1.
                for (int linkedEdge = 0; linkedEdge < ar_meshEdges.Length; linkedEdge++)
                {
                    if (ar_meshEdges[linkedEdge].meshFaceA != -1)
                    {
                        BaseEdge componentEdge = component.ar_Edges[ar_meshEdges[linkedEdge].edge];
                        component.ar_EdgeGeometryInfos[componentEdge.edgeIndexInArray].vertA = ar_meshVerts[ar_meshEdges[linkedEdge].meshPointA].vertex;
                        component.ar_EdgeGeometryInfos[componentEdge.edgeIndexInArray].vertB = ar_meshVerts[ar_meshEdges[linkedEdge].meshPointB].vertex;
                        component.ar_EdgeGeometryInfos[componentEdge.edgeIndexInArray].polyA = ((ar_meshEdges[linkedEdge].meshFaceA != -1) ? ar_meshFaces[ar_meshEdges[linkedEdge].meshFaceA].poly : (-1));
                        component.ar_EdgeGeometryInfos[componentEdge.edgeIndexInArray].polyB = ((ar_meshEdges[linkedEdge].meshFaceB != -1) ? ar_meshFaces[ar_meshEdges[linkedEdge].meshFaceB].poly : (-1));
                    }
                }


                //  This is the Initial building of the Vertexs from the meshVertexs / faces / edges
                for (int meshVertexIndex = 0; meshVertexIndex < ar_meshVerts.Length; meshVertexIndex++)
                {

                    // BaseVertex.AddEdge is fed only claimed entries, so the vertex is linked only
                    // to edges that exist in the component.
                    BaseVertex builtVertex = component.ar_Vertexs[meshVertexIndex];
                    foreach (int edgeIndex in MeshPoint_New.GetEdges(ref ar_meshVerts[meshVertexIndex]))
                    {


                        if (ar_meshEdges[edgeIndex].meshFaceA != -1)
                        {
                            BaseVertex.AddEdge(builtVertex, component.ar_Edges[ar_meshEdges[edgeIndex].edge]);
                        }
                    }
                    // The stored position is the scaled one from the working point.
                    builtVertex.component.ar_VertexGeometryInfos[builtVertex.vertexIndexInArray].vPos_XXX = ar_meshVerts[meshVertexIndex].vPos;





                    // Each channel is scaled to 0-255, rounded by adding 0.5 and clamped. For
                    // example 0.5 gives 128, 1.2 gives 306 and is clamped to 255, and -0.1 gives
                    // -25 and is clamped to 0.
                    Color color = Color.FromArgb(Math.Max(0, Math.Min(255, (int)(255f * ar_meshVerts[meshVertexIndex].vColor.X + 0.5f))), Math.Max(0, Math.Min(255, (int)(255f * ar_meshVerts[meshVertexIndex].vColor.Y + 0.5f))), Math.Max(0, Math.Min(255, (int)(255f * ar_meshVerts[meshVertexIndex].vColor.Z + 0.5f))));
                    builtVertex.component.ar_VertexGeometryInfos[builtVertex.vertexIndexInArray].vertexColor = color.ToArgb();
                    // Every vertex gets exactly one smooth group holding its normal, and one
                    // attaching group with no extended polygon list.
                    component.ar_VertexSmoothGroupInfos[meshVertexIndex].numSmoothGroups = 1;
                    component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.normal = ar_meshVerts[meshVertexIndex].vNormal;
                    component.ar_VertexAttachingGroupInfos[meshVertexIndex].numAttachingGroups = 1;
                    component.ar_VertexAttachingGroupInfos[meshVertexIndex].attachingGroup0.polysExtended = null;
                    // Clears generalFlag on every polygon around this vertex first, since the
                    // previous vertex's pass may have left those flags set. The flag is what keeps
                    // a polygon from being listed twice in the loop below.
                    for (int clearedEdgeSlot = 0; clearedEdgeSlot < component.ar_VertexEdgeInfos[meshVertexIndex].numEdges; clearedEdgeSlot++)
                    {
                        int vertexEdge;
                        // Vertex edge slots 0 to 7 are fields, and later edges sit in
                        // edgesExtended at the slot minus eight.
                        switch (clearedEdgeSlot)
                        {
                            case 0:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge0;
                                break;
                            case 1:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge1;
                                break;
                            case 2:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge2;
                                break;
                            case 3:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge3;
                                break;
                            case 4:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge4;
                                break;
                            case 5:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge5;
                                break;
                            case 6:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge6;
                                break;
                            case 7:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge7;
                                break;
                            default:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edgesExtended[clearedEdgeSlot - 8];
                                break;
                        }
                        if (component.ar_EdgeGeometryInfos[vertexEdge].polyA > -1)
                        {
                            component.ar_Polys[component.ar_EdgeGeometryInfos[vertexEdge].polyA].generalFlag = false;
                        }
                        if (component.ar_EdgeGeometryInfos[vertexEdge].polyB > -1)
                        {
                            component.ar_Polys[component.ar_EdgeGeometryInfos[vertexEdge].polyB].generalFlag = false;
                        }
                    }

                    // Each polygon on either side of each of the vertex's edges is added to smooth
                    // group 0 once. In a fan of four triangles around a vertex, each triangle
                    // touches two of its edges but is listed only the first time.
                    for (int addedEdgeSlot = 0; addedEdgeSlot < component.ar_VertexEdgeInfos[meshVertexIndex].numEdges; addedEdgeSlot++)
                    {
                        int vertexEdge;
                        switch (addedEdgeSlot)
                        {
                            case 0:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge0;
                                break;
                            case 1:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge1;
                                break;
                            case 2:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge2;
                                break;
                            case 3:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge3;
                                break;
                            case 4:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge4;
                                break;
                            case 5:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge5;
                                break;
                            case 6:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge6;
                                break;
                            case 7:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edge7;
                                break;
                            default:
                                vertexEdge = component.ar_VertexEdgeInfos[meshVertexIndex].edgesExtended[addedEdgeSlot - 8];
                                break;
                        }
                        // Side 0 reads polyA and side 1 reads polyB. A missing polygon (-1) or one
                        // already flagged for this vertex is passed over.
                        for (int side = 0; side < 2; side++)
                        {
                            int polyIndex = ((side == 0) ? component.ar_EdgeGeometryInfos[vertexEdge].polyA : component.ar_EdgeGeometryInfos[vertexEdge].polyB);
                            if (polyIndex <= -1 || component.ar_Polys[polyIndex].generalFlag)
                            {
                                continue;
                            }


                            component.ar_Polys[polyIndex].generalFlag = true;

                            // The slot is chosen by numPolys: slots 0 to 7 are fields, and each
                            // later polygon grows polysExtended by one element, copying the old
                            // contents into the new array.
                            switch (component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.numPolys)
                            {
                                case 0:
                                    component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.poly0 = polyIndex;
                                    break;
                                case 1:
                                    component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.poly1 = polyIndex;
                                    break;
                                case 2:
                                    component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.poly2 = polyIndex;
                                    break;
                                case 3:
                                    component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.poly3 = polyIndex;
                                    break;
                                case 4:
                                    component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.poly4 = polyIndex;
                                    break;
                                case 5:
                                    component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.poly5 = polyIndex;
                                    break;
                                case 6:
                                    component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.poly6 = polyIndex;
                                    break;
                                case 7:
                                    component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.poly7 = polyIndex;
                                    break;
                                default:
                                    if (component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.polysExtended == null)
                                    {
                                        component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.polysExtended = new int[1];
                                        component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.polysExtended[0] = polyIndex;
                                    }
                                    else
                                    {
                                        int[] extendedPolys = new int[component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.polysExtended.Length + 1];
                                        component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.polysExtended.CopyTo(extendedPolys, 0);
                                        extendedPolys[extendedPolys.Length - 1] = polyIndex;
                                        component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.polysExtended = extendedPolys;
                                    }
                                    break;
                            }
                            component.ar_VertexSmoothGroupInfos[meshVertexIndex].smoothGroup0.numPolys++;
                        }
                    }
                }

                #endregion Mesh passs 4

                // Fills vertexMappings so that entry sourcePointIndex minus startIndex holds the
                // component vertex index. With startIndex zero, entry i gets the vertex built from
                // points[i].
                if (vertexMappings != null)
                {
                    for (int mappedVertex = 0; mappedVertex < component.ar_Vertexs.Length; mappedVertex++)
                    {
                        vertexMappings[ar_meshVerts[mappedVertex].sourcePointIndex - startIndex] = mappedVertex;
                    }
                }
                // Drops the references to the working arrays once the component holds all the data
                // it needs.
                ar_meshVerts = null;
                ar_meshFaces = null;
                ar_bSkipFace = null;
                ar_meshEdges = null;
                // faceMappings is indexed by the face order after any division, not by the
                // caller's original face order, and holds -1 for skipped faces.
                faceMappings = faceMappingArray;


                // Runs last, after all vertices, edges, polygons and their infos have been filled.
                component.TidyUpSubobjectArrays();
            }


        }

       
    }
 }
