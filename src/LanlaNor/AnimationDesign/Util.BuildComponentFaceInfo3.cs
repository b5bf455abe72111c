/*
 * Builds the triangle-level topology of a component from its polygons, edges and vertices:
 * triangles for each polygon, face edges inside and between polygons, and, for each vertex, lists
 * of the face edges and faces that touch it. A polygon is split by its precomputed triFaces list
 * when it has one, and otherwise as a fan from polygon vertex 0; later passes find faces and
 * diagonals by that same fan numbering. The passes run in a fixed order, and each reads what the
 * one before stored on the component: faces, internal edges, mesh edges, per-vertex lists,
 * face-to-edge links, then the per-vertex face-edge index entries. Each pass has a serial form and
 * a Parallel.ForEach form, chosen by AbstractGraphicWindow.MultiThreadingDisabled. The shared
 * lists c.faces and c.faceEdges are filled only from serial loops, so their order does not depend
 * on thread scheduling.
 */
using System;
using System.Linq;
using SlimDX;
using System.Windows.Forms;
using System.Collections;
using LanlaNor;
using Path = System.IO.Path;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
       
        /// <summary>
        /// Rebuilds the face data of c from c.ar_Polys, c.ar_Edges, c.ar_Vertexs and their info
        /// arrays. It replaces c.faces, c.faceEdges, c.ar_PolygonFaceInfos, c.ar_VertexFaceInfos
        /// and c.ar_VertexFaceEdgeInfos, and sets the faceEdge of each c.ar_EdgeFaceInfos entry it
        /// reaches. Every info array is indexed by an object's own polyIndexInArray,
        /// edgeIndexInArray or vertexIndexInArray, so those values must lie within the arrays'
        /// lengths. Several steps throw a plain Exception when triFaces data does not fit its
        /// polygon, and by then c is already partly rebuilt.
        /// </summary>
        public static void BuildComponentFaceInfo3(Component c, bool preCompute)
        {
            //If this is during the editor session creation process - cancel out ...
            //Precompute will overwrite any geometry data loaded from a file, and so we need 
            //to skip that step if we are loading geometry from a file - and assume that we have complete data there
            if(preCompute == true)
            {
                // Leaving here happens before any field of c is reset, so the face data that c
                // already holds stays exactly as it was.
                return;
            }
            // New lists rather than cleared ones. They are filled later only by serial loops:
            // faces in polygon order, and face edges as all internal edges first, then one slot
            // per mesh edge.
            c.faces = new ArrayList();
            c.faceEdges = new ArrayList();

            ArrayList internalEdges = new ArrayList();

            int numFaces = 0;

            // One PolygonFaceInfo slot per entry of ar_Polys. Slots are addressed by
            // polyIndexInArray and not by the loop index xp, so the two may differ, but
            // polyIndexInArray must stay below ar_Polys.Length. A null polygon leaves its slot at
            // the default value.
            c.ar_PolygonFaceInfos = new PolygonFaceInfo[c.ar_Polys.Length];
            for (int xp = 0; xp < c.ar_Polys.Length; xp++)
            {
                Polygon pTemp = (Polygon)c.ar_Polys[xp];

                // Null entries in ar_Polys are skipped here and in every later polygon pass, so
                // nothing is ever built for their slots.
                if (pTemp != null)
                {

                    // A polygon with n vertices gets n - 2 face slots, which is the triangle count
                    // of a fan from one vertex: a quad gets 2 and a pentagon 3. The triFaces path
                    // fills this same array by its own loop bound, so its list must not be longer
                    // than n - 2. A polygon with fewer than 3 vertices gives a negative length,
                    // and creating the array then throws.
                    c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces = new Face[c.ar_PolyVertexInfos[pTemp.polyIndexInArray].numVertexs_XXX - 2];
                }
            }

            // The serial path runs when threading is switched off, and also when there are no
            // polygons. Partitioner.Create throws when its end index is not above its start, so an
            // empty range must not reach the parallel branch. Both branches do the same work for
            // each polygon.
            if (AbstractGraphicWindow.MultiThreadingDisabled || c.ar_Polys.Length < 1)
            {
                for (int xp = 0; xp < c.ar_Polys.Length; xp++)//xp index polygons for component
                {


                    Polygon pTemp = (Polygon)c.ar_Polys[xp];

                    if (pTemp != null)
                    {

                        BaseVertex[] ar_pVertices;


                        // A non-null triFaces list means the triangulation came with the geometry.
                        // Each entry gives three positions, pt0, pt1 and pt2, into the polygon's
                        // vertex array, and the vertices at those positions are cast to Vertex and
                        // stored on the face.
                        if (c.ar_PolyVertexInfos[pTemp.polyIndexInArray].triFaces != null)
                        {
                            //If there are placeholder triangular faces precomputed in the detail geometry
                            ar_pVertices = BasePolygon.GetVertexArray(pTemp);


                            // Face i copies triangle i of triFaces, so faceIndex here is a
                            // position in that list rather than a fan position, and isInvalidFace
                            // is cleared explicitly. BuildRectangle is called only after all three
                            // vertices are set, because it is passed the finished face.
                            for (int i = 0; i < c.ar_PolyVertexInfos[pTemp.polyIndexInArray].triFaces.Length; i++)
                            {
                                c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[i] = new Face(pTemp);
                                c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[i].faceIndex = i;
                                c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[i].isInvalidFace = false;



                                c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[i].vertices[0] = (Vertex)ar_pVertices[c.ar_PolyVertexInfos[pTemp.polyIndexInArray].triFaces[i].pt0];
                                c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[i].vertices[1] = (Vertex)ar_pVertices[c.ar_PolyVertexInfos[pTemp.polyIndexInArray].triFaces[i].pt1];
                                c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[i].vertices[2] = (Vertex)ar_pVertices[c.ar_PolyVertexInfos[pTemp.polyIndexInArray].triFaces[i].pt2];
                                Face.BuildRectangle(c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[i]);

                                numFaces++;
                            }
                        }
                        else
                        {


                            // Fan triangulation from polygon vertex 0: face xf uses vertices 0, xf
                            // + 1 and xf + 2. A pentagon gives (0,1,2), (0,2,3) and (0,3,4), and
                            // each pair of neighbouring faces shares a diagonal from vertex 0. The
                            // internal-edge pass and the face-edge pass later rebuild those
                            // diagonals from this same numbering. GetVertex is asked for
                            // polygon-local positions, and its result is cast to Vertex.
                            for (int xf = 0; xf < c.ar_PolyVertexInfos[pTemp.polyIndexInArray].numVertexs_XXX - 2; xf++)
                            {
                                //Each Polygon has 1 "unique set" of faces -
                                //but if we need polys for shared edges or opposing directional faces - they should be called from this group
                                //For each polygon there will always be numVertexs-2 faces
                                //except for 3 sided - which should also have 1 face
                                c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[xf] = new Face(pTemp);
                                c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[xf].faceIndex = xf;

                                c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[xf].vertices[0] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[pTemp.polyIndexInArray], 0);
                                c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[xf].vertices[1] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[pTemp.polyIndexInArray], xf + 1);
                                c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[xf].vertices[2] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[pTemp.polyIndexInArray], xf + 2);
                                Face.BuildRectangle(c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[xf]);

                                numFaces++;
                            }

                        }

                    }
                }
            }
            else
            {
                //Parallel stuff
                System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, c.ar_Polys.Length), (range, loopState) =>
                {
                    // Partitioner.Create splits 0..ar_Polys.Length into contiguous ranges, and
                    // each worker runs its [Item1, Item2) slice with the same body as the serial
                    // loop. An iteration writes only into the ar_PolygonFaceInfos slot at its own
                    // polygon's polyIndexInArray.
                    for (int xp = range.Item1; xp < range.Item2; xp++)//xp index polygons for component
                    {


                        Polygon pTemp2 = (Polygon)c.ar_Polys[xp];

                        if (pTemp2 != null)
                        {

                            BaseVertex[] ar_pVertices;


                            if (c.ar_PolyVertexInfos[pTemp2.polyIndexInArray].triFaces != null)
                            {
                                //If there are placeholder triangular faces precomputed in the detail geometry
                                ar_pVertices = BasePolygon.GetVertexArray(pTemp2);


                                for (int i = 0; i < c.ar_PolyVertexInfos[pTemp2.polyIndexInArray].triFaces.Length; i++)
                                {
                                    c.ar_PolygonFaceInfos[pTemp2.polyIndexInArray].faces[i] = new Face(pTemp2);
                                    c.ar_PolygonFaceInfos[pTemp2.polyIndexInArray].faces[i].faceIndex = i;
                                    c.ar_PolygonFaceInfos[pTemp2.polyIndexInArray].faces[i].isInvalidFace = false;



                                    c.ar_PolygonFaceInfos[pTemp2.polyIndexInArray].faces[i].vertices[0] = (Vertex)ar_pVertices[c.ar_PolyVertexInfos[pTemp2.polyIndexInArray].triFaces[i].pt0];
                                    c.ar_PolygonFaceInfos[pTemp2.polyIndexInArray].faces[i].vertices[1] = (Vertex)ar_pVertices[c.ar_PolyVertexInfos[pTemp2.polyIndexInArray].triFaces[i].pt1];
                                    c.ar_PolygonFaceInfos[pTemp2.polyIndexInArray].faces[i].vertices[2] = (Vertex)ar_pVertices[c.ar_PolyVertexInfos[pTemp2.polyIndexInArray].triFaces[i].pt2];
                                    Face.BuildRectangle(c.ar_PolygonFaceInfos[pTemp2.polyIndexInArray].faces[i]);

                                    numFaces++;
                                }
                            }
                            else
                            {


                                for (int xf = 0; xf < c.ar_PolyVertexInfos[pTemp2.polyIndexInArray].numVertexs_XXX - 2; xf++)
                                {
                                    //Each Polygon has 1 "unique set" of faces -
                                    //but if we need polys for shared edges or opposing directional faces - they should be called from this group
                                    //For each polygon there will always be numVertexs-2 faces
                                    //except for 3 sided - which should also have 1 face
                                    c.ar_PolygonFaceInfos[pTemp2.polyIndexInArray].faces[xf] = new Face(pTemp2);
                                    c.ar_PolygonFaceInfos[pTemp2.polyIndexInArray].faces[xf].faceIndex = xf;

                                    c.ar_PolygonFaceInfos[pTemp2.polyIndexInArray].faces[xf].vertices[0] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[pTemp2.polyIndexInArray], 0);
                                    c.ar_PolygonFaceInfos[pTemp2.polyIndexInArray].faces[xf].vertices[1] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[pTemp2.polyIndexInArray], xf + 1);
                                    c.ar_PolygonFaceInfos[pTemp2.polyIndexInArray].faces[xf].vertices[2] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[pTemp2.polyIndexInArray], xf + 2);
                                    Face.BuildRectangle(c.ar_PolygonFaceInfos[pTemp2.polyIndexInArray].faces[xf]);

                                    numFaces++;
                                }

                            }

                        }
                    }
                });
                //End Parallel stuff
            }

            // A separate serial pass copies the faces into c.faces so their order is fixed:
            // polygons in ar_Polys order, and each polygon's faces by index. The loop bound
            // repeats the one used to fill the faces, triFaces.Length or n - 2, so only filled
            // slots are added. The face-edge pass further down walks this list.
            for (int xp = 0; xp < c.ar_Polys.Length; xp++)//xp index polygons for component
            {


                Polygon pTemp = (Polygon)c.ar_Polys[xp];

                if (pTemp != null)
                {

                    if (c.ar_PolyVertexInfos[pTemp.polyIndexInArray].triFaces != null)
                    {

                        for (int xf = 0; xf < c.ar_PolyVertexInfos[pTemp.polyIndexInArray].triFaces.Length; xf++)
                        {

                            c.faces.Add(c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[xf]);
                        }

                    }
                    else
                    {
                        for (int xf = 0; xf < c.ar_PolyVertexInfos[pTemp.polyIndexInArray].numVertexs_XXX - 2; xf++)
                        {
                            c.faces.Add(c.ar_PolygonFaceInfos[pTemp.polyIndexInArray].faces[xf]);
                        }
                    }

                }
            }



            //Next - buils face edges for all current internal edges
            if (AbstractGraphicWindow.MultiThreadingDisabled || c.ar_Polys.Length < 1)
            {
                // Internal edges are the diagonals shared by two faces of the same polygon. A
                // polygon with n vertices has n - 3 of them, so a triangle gets an empty array and
                // a quad gets one. This pass reads the faces built above, so it has to come after
                // them.
                for (int xp = 0; xp < c.ar_Polys.Length; xp++)
                {


                    Polygon p = (Polygon)c.ar_Polys[xp];

                    if (p != null)
                    {

                        // The array is sized n - 3 for both paths. The triFaces path checks that
                        // it found exactly this many diagonals before storing them.
                        c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges = new FaceEdge[c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 3];

                        if (c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces != null)
                        {
                            BaseVertex[] polyVertices;
                            polyVertices = BasePolygon.GetVertexArray(p);

                            // facesI gathers this polygon's distinct diagonals as they are found.
                            // Each side of each triangle is tested against the polygon outline; a
                            // side that is not an outline edge is a diagonal, and it should be met
                            // twice, once from each of the two triangles that share it.
                            ArrayList facesI = new ArrayList();
                            //For each face and each side
                            for (int xf = 0; xf < c.ar_PolygonFaceInfos[p.polyIndexInArray].faces.Length; xf++)
                            {
                                Face fTemp = c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[xf];
                                Vertex tA = fTemp.vertices[0];
                                Vertex tB = fTemp.vertices[1];
                                Vertex tC = fTemp.vertices[2];
                                //For each faceline of the face - see if there is a match
                                for (int yi = 0; yi < 3; yi++)
                                {
                                    Vertex tD, tE;


                                    // Side yi runs between consecutive face vertices and wraps
                                    // around: yi 0 is (A,B), yi 1 is (B,C) and yi 2 is (C,A).
                                    if (yi == 0)
                                    {
                                        tD = tA;
                                        tE = tB;

                                    }
                                    else if (yi == 1)
                                    {
                                        tD = tB;
                                        tE = tC;

                                    }
                                    else
                                    {
                                        tD = tC;
                                        tE = tA;

                                    }

                                    bool boNoMatch = true;
                                    // A side is an outline edge when its two vertices sit next to
                                    // each other in the polygon's vertex array, in either
                                    // direction. The modulo pairs the last vertex with the first,
                                    // so for 4 vertices the pairs are (0,1), (1,2), (2,3) and
                                    // (3,0).
                                    for (int xi = 0; xi < polyVertices.Length; xi++)
                                    {
                                        BaseVertex pTempA = polyVertices[xi];
                                        BaseVertex pTempB = polyVertices[(xi + 1) % polyVertices.Length];

                                        if (pTempA == tD && pTempB == tE || pTempA == tE && pTempB == tD)
                                        {
                                            boNoMatch = false;
                                            break;
                                        }
                                    }

                                    if (boNoMatch == true)
                                    {
                                        FaceEdge fe = null;

                                        // Matching is by unordered vertex pair. The neighbouring
                                        // triangle meets the same diagonal as (tE, tD), so it
                                        // finds the existing FaceEdge instead of creating a second
                                        // one.
                                        foreach (FaceEdge feA in facesI)
                                        {
                                            if ((feA.vertA == tD && feA.vertB == tE) || (feA.vertA == tE && feA.vertB == tD))
                                            {
                                                fe = feA;
                                                break;
                                            }
                                        }

                                        // Only the first triangle to reach a diagonal creates its
                                        // FaceEdge, so vertA and vertB keep that triangle's side
                                        // direction.
                                        if (fe == null)
                                        {
                                            fe = new FaceEdge();
                                            fe.vertA = tD;
                                            fe.vertB = tE;
                                            facesI.Add(fe);
                                        }

                                        //Find out if we have a match...
                                        //else add this to to "potential match list - fe set up..."
                                        //if we don;t have enough matches to equal 3 (4-1) - throw an exception...
                                        if (fe.faceA == null)
                                        {
                                            // The first triangle to reach a diagonal becomes faceA
                                            // and any later one becomes faceB, so a third triangle
                                            // on the same vertex pair would replace faceB.
                                            fe.faceA = fTemp;
                                        }
                                        else
                                        {
                                            fe.faceB = fTemp;
                                        }

                                    }
                                }


                            }

                            // The number of distinct diagonals found must equal n - 3, the count
                            // that any triangulation of an n-vertex polygon has. Any other count
                            // means the triFaces data does not match the polygon, and a plain
                            // Exception is thrown.
                            if (facesI.Count != c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges.Length)
                            {
                                throw new Exception();
                            }

                            // Each diagonal gets its bounds from BuildRectangle before it is
                            // stored. They are stored in the order first met while walking the
                            // faces and their sides.
                            for (int ci = 0; ci < facesI.Count; ci++)
                            {
                                FaceEdge.BuildRectangle((FaceEdge)facesI[ci]);
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[ci] = (FaceEdge)facesI[ci];
                            }


                        }
                        else
                        {


                            // Fan diagonals: internal edge xi joins vertex 0 to vertex xi + 2 and
                            // lies between faces xi and xi + 1. In a pentagon, edge 0 is (0,2)
                            // between faces (0,1,2) and (0,2,3), and edge 1 is (0,3) between
                            // (0,2,3) and (0,3,4). The face-edge pass relies on this: face k
                            // reaches its diagonals as internalEdges[k - 1] and internalEdges[k].
                            for (int xi = 0; xi < c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 3; xi++)//xi numInternalFaceEdges
                            {
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[xi] = new FaceEdge();
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[xi].vertA = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[p.polyIndexInArray], 0);
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[xi].vertB = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[p.polyIndexInArray], xi + 2);

                                c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[xi].faceA = c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[xi];
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[xi].faceB = c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[xi + 1];
                                FaceEdge.BuildRectangle(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[xi]);

                            }
                        }
                    }
                }
            }
            else
            {
                //Parallel
                System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, c.ar_Polys.Length), (range, loopState) =>
                {
                    // The work per polygon is the same as in the serial pass. facesI is local to
                    // the iteration, and an iteration writes only the internalEdges slot of its
                    // own polygon.
                    for (int xp = range.Item1; xp < range.Item2; xp++)
                    {


                        Polygon p = (Polygon)c.ar_Polys[xp];

                        if (p != null)
                        {

                            c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges = new FaceEdge[c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 3];

                            if (c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces != null)
                            {
                                BaseVertex[] polyVertices;
                                polyVertices = BasePolygon.GetVertexArray(p);

                                ArrayList facesI = new ArrayList();
                                //For each face and each side
                                for (int xf = 0; xf < c.ar_PolygonFaceInfos[p.polyIndexInArray].faces.Length; xf++)
                                {
                                    Face fTemp = c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[xf];
                                    Vertex tA = fTemp.vertices[0];
                                    Vertex tB = fTemp.vertices[1];
                                    Vertex tC = fTemp.vertices[2];
                                    //For each faceline of the face - see if there is a match
                                    for (int yi = 0; yi < 3; yi++)
                                    {
                                        Vertex tD, tE;


                                        if (yi == 0)
                                        {
                                            tD = tA;
                                            tE = tB;

                                        }
                                        else if (yi == 1)
                                        {
                                            tD = tB;
                                            tE = tC;

                                        }
                                        else
                                        {
                                            tD = tC;
                                            tE = tA;

                                        }

                                        bool boNoMatch = true;
                                        for (int xi = 0; xi < polyVertices.Length; xi++)
                                        {
                                            BaseVertex pTempA = polyVertices[xi];
                                            BaseVertex pTempB = polyVertices[(xi + 1) % polyVertices.Length];

                                            if (pTempA == tD && pTempB == tE || pTempA == tE && pTempB == tD)
                                            {
                                                boNoMatch = false;
                                                break;
                                            }
                                        }

                                        if (boNoMatch == true)
                                        {
                                            FaceEdge fe = null;

                                            foreach (FaceEdge feA in facesI)
                                            {
                                                if ((feA.vertA == tD && feA.vertB == tE) || (feA.vertA == tE && feA.vertB == tD))
                                                {
                                                    fe = feA;
                                                    break;
                                                }
                                            }

                                            if (fe == null)
                                            {
                                                fe = new FaceEdge();
                                                fe.vertA = tD;
                                                fe.vertB = tE;
                                                facesI.Add(fe);
                                            }

                                            //Find out if we have a match...
                                            //else add this to to "potential match list - fe set up..."
                                            //if we don;t have enough matches to equal 3 (4-1) - throw an exception...
                                            if (fe.faceA == null)
                                            {
                                                fe.faceA = fTemp;
                                            }
                                            else
                                            {
                                                fe.faceB = fTemp;
                                            }

                                        }
                                    }


                                }

                                if (facesI.Count != c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges.Length)
                                {
                                    throw new Exception();
                                }

                                for (int ci = 0; ci < facesI.Count; ci++)
                                {
                                    FaceEdge.BuildRectangle((FaceEdge)facesI[ci]);
                                    c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[ci] = (FaceEdge)facesI[ci];
                                }


                            }
                            else
                            {


                                for (int xi = 0; xi < c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 3; xi++)//xi numInternalFaceEdges
                                {
                                    c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[xi] = new FaceEdge();
                                    c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[xi].vertA = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[p.polyIndexInArray], 0);
                                    c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[xi].vertB = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[p.polyIndexInArray], xi + 2);

                                    c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[xi].faceA = c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[xi];
                                    c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[xi].faceB = c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[xi + 1];
                                    FaceEdge.BuildRectangle(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[xi]);

                                }
                            }

                        }
                    }
                });
                //End Parallel
            }

            // The internal edges are appended to c.faceEdges serially, polygon by polygon, so they
            // take the first positions of that list ahead of the mesh edges added next. The bound
            // n - 3 matches the arrays sized above.
            for (int xp = 0; xp < c.ar_Polys.Length; xp++)
            {
                Polygon p = (Polygon)c.ar_Polys[xp];

                if (p != null)
                {
                    for (int xi = 0; xi < c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 3; xi++)
                    {
                        c.faceEdges.Add(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[xi]);
                        internalEdges.Add(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[xi]);
                    }


                }
            }


            //Finally – build all edges for module geometry
            //physically add canonical mesh edge geometry

            FaceEdge[] faceEdgesTemp = new FaceEdge[c.ar_Edges.Length];
            //For each arEdge - set up faceEdge...
            if (AbstractGraphicWindow.MultiThreadingDisabled || c.ar_Edges.Length < 1)
            {
                // One FaceEdge is made per mesh edge. It wraps the edge in a MeshEdge and is
                // registered on ar_EdgeFaceInfos at the edge's edgeIndexInArray, so later passes
                // can reach it from an edge index. faceA comes from the edge's polyA side and
                // faceB from its polyB side; a missing polygon, or an edge that is absent from
                // that polygon's edge list, leaves that side null.
                for (int xi = 0; xi < c.ar_Edges.Length; xi++)
                {
                    Edge e = (Edge)c.ar_Edges[xi];

                    if (e != null)
                    {
                        FaceEdge fe = new FaceEdge();
                        fe.edge = new MeshEdge(e);
                        c.ar_EdgeFaceInfos[e.edgeIndexInArray].faceEdge = fe;

                        fe.vertA = (Vertex)BaseEdge.GetVertA(e);
                        fe.vertB = (Vertex)BaseEdge.GetVertB(e);

                        BasePolygon polyA = BaseEdge.GetPolyA(e);
                        BasePolygon polyB = BaseEdge.GetPolyB(e);

                        if (polyA != null)
                        {
                            Polygon p = (Polygon)polyA;

                            // PolyEdgeInfo.IndexOf gives the edge's position within the polygon's
                            // own edge list, or -1 when the edge is not there.
                            int polyEdge = PolyEdgeInfo.IndexOf(c, ref c.ar_PolyEdgeInfos[p.polyIndexInArray], e.edgeIndexInArray);

                            if (polyEdge != -1)
                            {
                                int faceIndex;
                                // This maps an edge position to the fan face that owns it. Face 0
                                // holds edges 0 and 1, the last face n - 3 holds edges n - 2 and n
                                // - 1, and a middle face k holds edge k + 1. For a pentagon (5
                                // edges, 3 faces), edges 0 and 1 map to face 0, edge 2 to face 1,
                                // and edges 3 and 4 to face 2. For a triangle all three edges map
                                // to face 0, since n - 3 is 0.
                                if (polyEdge == 0)
                                {
                                    faceIndex = 0;
                                }
                                else if (polyEdge == c.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX - 1)
                                {
                                    faceIndex = BasePolygon.NumPolyVertexs_XXX(p) - 3;
                                }
                                else
                                {
                                    faceIndex = polyEdge - 1;
                                }

                                fe.faceA = c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[faceIndex];


                            }
                        }
                        // The same mapping on the polyB side fills faceB, so an edge between two
                        // polygons links the triangle on each side of it.
                        if (polyB != null)
                        {
                            Polygon p = (Polygon)polyB;
                            int polyEdge = PolyEdgeInfo.IndexOf(c, ref c.ar_PolyEdgeInfos[p.polyIndexInArray], e.edgeIndexInArray);

                            if (polyEdge != -1)
                            {
                                int faceIndex;
                                if (polyEdge == 0)
                                {
                                    faceIndex = 0;
                                }
                                else if (polyEdge == c.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX - 1)
                                {
                                    faceIndex = BasePolygon.NumPolyVertexs_XXX(p) - 3;
                                }
                                else
                                {
                                    faceIndex = polyEdge - 1;
                                }

                                fe.faceB = c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[faceIndex];
                            }

                        }

                        // The edge's bounds are built once both faces are known. The result is
                        // stored at the loop position xi, and a null edge leaves a null slot, so
                        // faceEdgesTemp stays aligned with ar_Edges.
                        FaceEdge.BuildRectangle(fe);
                        faceEdgesTemp[xi] = fe;
                    }
                }
            }
            else
            {
                //Parallel
                System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, c.ar_Edges.Length), (range, loopState) =>
                {
                    // Each iteration builds its own FaceEdge and writes only faceEdgesTemp[xi] and
                    // the ar_EdgeFaceInfos slot of its own edge. The temporary array therefore
                    // holds the results in ar_Edges order however the work is scheduled.
                    for (int xi = range.Item1; xi < range.Item2; xi++)
                    {
                        Edge e = (Edge)c.ar_Edges[xi];

                        if (e != null)
                        {
                            FaceEdge fe = new FaceEdge();
                            fe.edge = new MeshEdge(e);
                            c.ar_EdgeFaceInfos[e.edgeIndexInArray].faceEdge = fe;

                            fe.vertA = (Vertex)BaseEdge.GetVertA(e);
                            fe.vertB = (Vertex)BaseEdge.GetVertB(e);

                            BasePolygon polyA = BaseEdge.GetPolyA(e);
                            BasePolygon polyB = BaseEdge.GetPolyB(e);

                            if (polyA != null)
                            {
                                Polygon p = (Polygon)polyA;

                                int polyEdge = PolyEdgeInfo.IndexOf(c, ref c.ar_PolyEdgeInfos[p.polyIndexInArray], e.edgeIndexInArray);

                                if (polyEdge != -1)
                                {
                                    int faceIndex;
                                    if (polyEdge == 0)
                                    {
                                        faceIndex = 0;
                                    }
                                    else if (polyEdge == c.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX - 1)
                                    {
                                        faceIndex = BasePolygon.NumPolyVertexs_XXX(p) - 3;
                                    }
                                    else
                                    {
                                        faceIndex = polyEdge - 1;
                                    }

                                    fe.faceA = c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[faceIndex];


                                }
                            }
                            if (polyB != null)
                            {
                                Polygon p = (Polygon)polyB;
                                int polyEdge = PolyEdgeInfo.IndexOf(c, ref c.ar_PolyEdgeInfos[p.polyIndexInArray], e.edgeIndexInArray);

                                if (polyEdge != -1)
                                {
                                    int faceIndex;
                                    if (polyEdge == 0)
                                    {
                                        faceIndex = 0;
                                    }
                                    else if (polyEdge == c.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX - 1)
                                    {
                                        faceIndex = BasePolygon.NumPolyVertexs_XXX(p) - 3;
                                    }
                                    else
                                    {
                                        faceIndex = polyEdge - 1;
                                    }

                                    fe.faceB = c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[faceIndex];
                                }

                            }

                            FaceEdge.BuildRectangle(fe);
                            faceEdgesTemp[xi] = fe;
                        }
                    }
                });
                //End Parallel
            }

            // The mesh edges are appended after the internal edges, null slots included, so a mesh
            // edge's position in c.faceEdges is the internal-edge count plus its position in
            // ar_Edges. With 4 internal edges, ar_Edges entry 6 lands at position 10. The index
            // entries built near the end of the method store these positions.
            foreach (FaceEdge fe in faceEdgesTemp)
            {
                c.faceEdges.Add(fe);
            }

            //physically add vertex face info for module geometry
            c.ar_VertexFaceInfos = new VertexFaceInfo[c.ar_Vertexs.Length];

            // For each vertex, faceEdges gathers every face edge that touches it: the mesh face
            // edge of each of its edges, plus the fan diagonals that end at it in each polygon
            // around it. faces then lists the distinct triangles on either side of those face
            // edges. Adjacent polygons are found through the vertex's edges, using each edge's
            // polyA and polyB, where -1 means no polygon.
            if (AbstractGraphicWindow.MultiThreadingDisabled || c.ar_Vertexs.Length < 1)
            {
                for (int xi = 0; xi < c.ar_Vertexs.Length; xi++)
                {
                    Vertex v = (Vertex)c.ar_Vertexs[xi];

                    if (v != null)
                    {
                        c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges = new ArrayList();

                        // A vertex's edge indices are kept in eight fixed fields, edge0 to edge7.
                        // Positions from 8 on are read from edgesExtended at xj - 8, so the tenth
                        // edge (xj = 9) is edgesExtended[1].
                        for (int xj = 0; xj < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; xj++)
                        {
                            int edge;
                            switch (xj)
                            {
                                case 0:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0;
                                    break;
                                case 1:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1;
                                    break;
                                case 2:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2;
                                    break;
                                case 3:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3;
                                    break;
                                case 4:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4;
                                    break;
                                case 5:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5;
                                    break;
                                case 6:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6;
                                    break;
                                case 7:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7;
                                    break;
                                default:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[xj - 8];
                                    break;
                            }


                            c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_EdgeFaceInfos[edge].faceEdge);

                            // Setting generalFlag marks each adjacent polygon for the second loop.
                            // A polygon usually meets two of the vertex's edges, so it may be
                            // marked twice, and the flag makes the marks behave as a set.
                            if (c.ar_EdgeGeometryInfos[edge].polyA > -1)
                            {
                                c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyA].generalFlag = true;
                            }
                            if (c.ar_EdgeGeometryInfos[edge].polyB > -1)
                            {
                                c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyB].generalFlag = true;
                            }
                        }

                        // This loop walks the same edges again. A marked polygon is handled the
                        // first time one of its edges is reached, and its flag is cleared then, so
                        // each adjacent polygon adds its diagonals once. Because both loops visit
                        // the same edges, every flag set above is cleared again before the next
                        // vertex.
                        for (int xj = 0; xj < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; xj++)
                        {
                            int edge;
                            switch (xj)
                            {
                                case 0:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0;
                                    break;
                                case 1:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1;
                                    break;
                                case 2:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2;
                                    break;
                                case 3:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3;
                                    break;
                                case 4:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4;
                                    break;
                                case 5:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5;
                                    break;
                                case 6:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6;
                                    break;
                                case 7:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7;
                                    break;
                                default:
                                    edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[xj - 8];
                                    break;
                            }

                            for (int poly = 0; poly < 2; poly++)
                            {
                                Polygon p = null;
                                if (poly == 0)
                                {
                                    if (c.ar_EdgeGeometryInfos[edge].polyA > -1 && c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyA].generalFlag)
                                    {
                                        c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyA].generalFlag = false;
                                        p = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyA];
                                    }
                                }
                                else
                                {
                                    if (c.ar_EdgeGeometryInfos[edge].polyB > -1 && c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyB].generalFlag)
                                    {
                                        c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyB].generalFlag = false;
                                        p = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyB];
                                    }
                                }


                                if (p != null)
                                {
                                    int indexOfVertex = PolyVertexInfo.IndexOf(c, ref c.ar_PolyVertexInfos[p.polyIndexInArray], v.vertexIndexInArray);

                                    // Fan position 0 is the apex, which every diagonal of the
                                    // polygon touches, so all its internalEdges are added. A
                                    // vertex at fan position k of 2 or more ends diagonal k - 2,
                                    // which joins vertex 0 and vertex k. In a pentagon, position 2
                                    // gives diagonal 0 (0,2) and position 3 gives diagonal 1
                                    // (0,3); positions 1 and 4 give -1 and 2, fail the range check
                                    // and add nothing.
                                    if (indexOfVertex == 0)
                                    {
                                        foreach (FaceEdge fe in c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges)
                                        {
                                            c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(fe);
                                        }
                                    }
                                    else if (indexOfVertex != -1)
                                    {
                                        int ei = indexOfVertex - 2;

                                        if (ei > -1 && ei < c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges.Length)
                                        {
                                            c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[ei]);
                                        }
                                    }

                                }
                            }


                        }

                        // faces is built from the collected face edges: each non-null faceA or
                        // faceB is added once, checked with a linear Contains, so each triangle
                        // around the vertex appears only once.
                        c.ar_VertexFaceInfos[v.vertexIndexInArray].faces = new ArrayList();
                        foreach (FaceEdge fe in c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges)
                        {
                            if (fe.faceA != null && !c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Contains(fe.faceA))
                            {
                                c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Add(fe.faceA);
                            }

                            if (fe.faceB != null && !c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Contains(fe.faceB))
                            {
                                c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Add(fe.faceB);
                            }



                        }

                    }
                }
            }
            else
            {
                //Parallel
                System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, c.ar_Vertexs.Length), (range, loopState) =>
                {
                    // The per-vertex result is the same as in the serial form. An iteration writes
                    // only the ar_VertexFaceInfos slot of its own vertex.
                    for (int xi = range.Item1; xi < range.Item2; xi++)
                    {
                        Vertex v = (Vertex)c.ar_Vertexs[xi];

                        if (v != null)
                        {
                            c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges = new ArrayList();
                            // Polygons next to this vertex are marked in a per-vertex set, since other
                            // threads handle vertices of the same polygons at the same time.
                            System.Collections.Generic.HashSet<int> adjacentPolys = new System.Collections.Generic.HashSet<int>();

                            for (int xj = 0; xj < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; xj++)
                            {
                                int edge;
                                switch (xj)
                                {
                                    case 0:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0;
                                        break;
                                    case 1:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1;
                                        break;
                                    case 2:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2;
                                        break;
                                    case 3:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3;
                                        break;
                                    case 4:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4;
                                        break;
                                    case 5:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5;
                                        break;
                                    case 6:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6;
                                        break;
                                    case 7:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7;
                                        break;
                                    default:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[xj - 8];
                                        break;
                                }


                                c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_EdgeFaceInfos[edge].faceEdge);

                                if (c.ar_EdgeGeometryInfos[edge].polyA > -1)
                                {
                                    adjacentPolys.Add(c.ar_EdgeGeometryInfos[edge].polyA);
                                }
                                if (c.ar_EdgeGeometryInfos[edge].polyB > -1)
                                {
                                    adjacentPolys.Add(c.ar_EdgeGeometryInfos[edge].polyB);
                                }
                            }

                            for (int xj = 0; xj < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; xj++)
                            {
                                int edge;
                                switch (xj)
                                {
                                    case 0:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0;
                                        break;
                                    case 1:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1;
                                        break;
                                    case 2:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2;
                                        break;
                                    case 3:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3;
                                        break;
                                    case 4:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4;
                                        break;
                                    case 5:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5;
                                        break;
                                    case 6:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6;
                                        break;
                                    case 7:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7;
                                        break;
                                    default:
                                        edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[xj - 8];
                                        break;
                                }

                                for (int poly = 0; poly < 2; poly++)
                                {
                                    Polygon p = null;
                                    if (poly == 0)
                                    {
                                        // Contains and Remove take the place of testing and
                                        // clearing generalFlag. A polygon id is taken out of the
                                        // set the first time one of its edges is reached, so the
                                        // polygon is handled once for this vertex.
                                        if (c.ar_EdgeGeometryInfos[edge].polyA > -1 && adjacentPolys.Contains(c.ar_EdgeGeometryInfos[edge].polyA))
                                        {
                                            adjacentPolys.Remove(c.ar_EdgeGeometryInfos[edge].polyA);
                                            p = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyA];
                                        }
                                    }
                                    else
                                    {
                                        if (c.ar_EdgeGeometryInfos[edge].polyB > -1 && adjacentPolys.Contains(c.ar_EdgeGeometryInfos[edge].polyB))
                                        {
                                            adjacentPolys.Remove(c.ar_EdgeGeometryInfos[edge].polyB);
                                            p = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyB];
                                        }
                                    }


                                    if (p != null)
                                    {
                                        int indexOfVertex = PolyVertexInfo.IndexOf(c, ref c.ar_PolyVertexInfos[p.polyIndexInArray], v.vertexIndexInArray);

                                        if (indexOfVertex == 0)
                                        {
                                            foreach (FaceEdge fe in c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges)
                                            {
                                                c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(fe);
                                            }
                                        }
                                        else if (indexOfVertex != -1)
                                        {
                                            int ei = indexOfVertex - 2;

                                            if (ei > -1 && ei < c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges.Length)
                                            {
                                                c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[ei]);
                                            }
                                        }

                                    }
                                }


                            }

                            c.ar_VertexFaceInfos[v.vertexIndexInArray].faces = new ArrayList();
                            foreach (FaceEdge fe in c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges)
                            {
                                if (fe.faceA != null && !c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Contains(fe.faceA))
                                {
                                    c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Add(fe.faceA);
                                }

                                if (fe.faceB != null && !c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Contains(fe.faceB))
                                {
                                    c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Add(fe.faceB);
                                }



                            }

                        }
                    }
                });
                //End Parallel
            }

            // Each face in c.faces is linked to the face edges of its three sides, appended to
            // f.faceEdges in side order. This needs both the internal edges and the mesh face
            // edges registered on ar_EdgeFaceInfos by the passes above, so it must run after them.
            if (AbstractGraphicWindow.MultiThreadingDisabled || c.faces.Count < 1)
            {
                for (int xi = 0; xi < c.faces.Count; xi++)
                {
                    Face f = (Face)c.faces[xi];

                    // GetEdgeArray gives the polygon's outline edges. The fan branch below picks
                    // edges from this array by position, so the array's order decides which edge
                    // counts as edge 0.
                    BaseEdge[] edges = BasePolygon.GetEdgeArray(f.poly);

                    if (c.ar_PolyVertexInfos[f.poly.polyIndexInArray].triFaces != null)
                    {

                        // For triFaces polygons, sides are matched by vertex pair. Side xj runs
                        // from face vertex xj to xj + 1, wrapping back to vertex 0, and is looked
                        // up first among the polygon's diagonals and then among the mesh face
                        // edges of its outline edges.
                        FaceEdge[] polyInternalEdges = c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges;
                        FaceEdge[] externalEdges = new FaceEdge[edges.Length];
                        for (int xj = 0; xj < edges.Length; xj++)
                        {
                            externalEdges[xj] = c.ar_EdgeFaceInfos[edges[xj].edgeIndexInArray].faceEdge;
                        }

                        for (int xj = 0; xj < f.vertices.Length; xj++)
                        {
                            Vertex vA = f.vertices[xj];
                            Vertex vB = f.vertices[(xj + 1) % f.vertices.Length];
                            FaceEdge feFinal = null;
                            foreach (FaceEdge fe in polyInternalEdges)
                            {
                                if ((fe.vertA == vA && fe.vertB == vB) || (fe.vertA == vB && fe.vertB == vA))
                                {
                                    feFinal = fe;
                                    break;
                                }
                            }

                            if (feFinal == null)
                            {

                                foreach (FaceEdge fe in externalEdges)
                                {
                                    if ((fe.vertA == vA && fe.vertB == vB) || (fe.vertA == vB && fe.vertB == vA))
                                    {
                                        feFinal = fe;
                                        break;
                                    }
                                }


                            }


                            // A side found among neither the diagonals nor the outline edges means
                            // the triFaces data does not fit the polygon, and a plain Exception is
                            // thrown.
                            if (feFinal == null)
                            {
                                throw new Exception();
                            }

                            f.faceEdges.Add(feFinal);

                        }
                    }
                    else
                    {
                        // A non-zero vertexOffset rotates the outline edge list, outEdges[ci] =
                        // edges[(offset + ci) % n], so the fan positions below count from the
                        // offset edge. With offset 1 and four edges e0 to e3, the list becomes e1,
                        // e2, e3, e0.
                        if (c.ar_PolyVertexInfos[f.poly.polyIndexInArray].vertexOffset != 0)
                        {
                            int offset = c.ar_PolyVertexInfos[f.poly.polyIndexInArray].vertexOffset;
                            BaseEdge[] outEdges = new BaseEdge[edges.Length];
                            for (int ci = 0; ci < edges.Length; ci++)
                            {
                                outEdges[ci] = edges[(offset + ci) % edges.Length];
                            }
                            edges = outEdges;
                        }


                        // The sides of fan faces follow the numbering used in the mesh-edge pass.
                        // Face 0, (0,1,2), gets outline edges 0 and 1 plus diagonal 0, or outline
                        // edge 2 when the polygon is a triangle and has no diagonals.
                        if (f.faceIndex == 0)
                        {
                            //We can ignore offset - cuz this is just a face Index...
                            f.faceEdges.Add(c.ar_EdgeFaceInfos[edges[0].edgeIndexInArray].faceEdge);
                            f.faceEdges.Add(c.ar_EdgeFaceInfos[edges[1].edgeIndexInArray].faceEdge);
                            if (BasePolygon.NumPolyVertexs_XXX(f.poly) > 3)
                            {
                                f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[0]);
                            }
                            else
                            {
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[edges[2].edgeIndexInArray].faceEdge);
                            }

                        }
                        else if (f.faceIndex == c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].faces.Length - 1)
                        {
                            // The last face gets the last diagonal, then outline edges n - 2 and n
                            // - 1. For a quad that is face 1, (0,2,3): diagonal 0, then edges 2
                            // and 3.
                            if (BasePolygon.NumPolyVertexs_XXX(f.poly) > 3)
                            {
                                f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges.Length - 1]);
                            }
                            else
                            {
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[edges[edges.Length - 3].edgeIndexInArray].faceEdge);
                            }

                            f.faceEdges.Add(c.ar_EdgeFaceInfos[edges[edges.Length - 2].edgeIndexInArray].faceEdge);
                            f.faceEdges.Add(c.ar_EdgeFaceInfos[edges[edges.Length - 1].edgeIndexInArray].faceEdge);
                        }
                        else
                        {
                            // A middle face k gets diagonal k - 1, outline edge k + 1, then
                            // diagonal k. Pentagon face 1, (0,2,3), gets (0,2), edge 2 and (0,3).
                            f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[f.faceIndex - 1]);
                            f.faceEdges.Add(c.ar_EdgeFaceInfos[edges[f.faceIndex + 1].edgeIndexInArray].faceEdge);
                            f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[f.faceIndex]);

                        }
                    }
                }
            }
            else
            {
                //Parallel
                System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, c.faces.Count), (range, loopState) =>
                {
                    // The parallel form makes the same links. An iteration appends only to the
                    // faceEdges list of its own face.
                    for (int xi = range.Item1; xi < range.Item2; xi++)
                    {
                        Face f = (Face)c.faces[xi];



                        // The edge array is fetched only in the triFaces branch here, because the
                        // fan branches address outline edges by their position in the polygon's
                        // edge list.
                        if (c.ar_PolyVertexInfos[f.poly.polyIndexInArray].triFaces != null)
                        {

                            BaseEdge[] edges = BasePolygon.GetEdgeArray(f.poly);

                            FaceEdge[] polyInternalEdges = c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges;
                            FaceEdge[] externalEdges = new FaceEdge[edges.Length];
                            for (int xj = 0; xj < edges.Length; xj++)
                            {
                                externalEdges[xj] = c.ar_EdgeFaceInfos[edges[xj].edgeIndexInArray].faceEdge;
                            }

                            for (int xj = 0; xj < f.vertices.Length; xj++)
                            {
                                Vertex vA = f.vertices[xj];
                                Vertex vB = f.vertices[(xj + 1) % f.vertices.Length];
                                FaceEdge feFinal = null;
                                foreach (FaceEdge fe in polyInternalEdges)
                                {
                                    if ((fe.vertA == vA && fe.vertB == vB) || (fe.vertA == vB && fe.vertB == vA))
                                    {
                                        feFinal = fe;
                                        break;
                                    }
                                }

                                if (feFinal == null)
                                {

                                    foreach (FaceEdge fe in externalEdges)
                                    {
                                        if ((fe.vertA == vA && fe.vertB == vB) || (fe.vertA == vB && fe.vertB == vA))
                                        {
                                            feFinal = fe;
                                            break;
                                        }
                                    }


                                }


                                if (feFinal == null)
                                {
                                    throw new Exception();
                                }

                                f.faceEdges.Add(feFinal);

                            }
                        }
                        else if (f.faceIndex == 0)
                        {
                            // Positions 0 and 1, and 2 for a triangle, are passed to
                            // PolyEdgeInfo.GetEdgeIndexInArray, which gives the ar_EdgeFaceInfos
                            // indices of face 0's outline edges.
                            f.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], 0)].faceEdge);
                            f.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], 1)].faceEdge);
                            if (BasePolygon.NumPolyVertexs_XXX(f.poly) > 3)
                            {
                                f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[0]);
                            }
                            else
                            {
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], 2)].faceEdge);
                            }

                        }
                        else if (f.faceIndex == c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].faces.Length - 1)
                        {
                            // For the last face, positions n - 2 and n - 1 come from numEdges_XXX,
                            // and the diagonal before them is the last entry of internalEdges.
                            if (BasePolygon.NumPolyVertexs_XXX(f.poly) > 3)
                            {
                                f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges.Length - 1]);
                            }
                            else
                            {
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], c.ar_PolyEdgeInfos[f.poly.polyIndexInArray].numEdges_XXX - 3)].faceEdge);
                            }

                            f.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], c.ar_PolyEdgeInfos[f.poly.polyIndexInArray].numEdges_XXX - 2)].faceEdge);
                            f.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], c.ar_PolyEdgeInfos[f.poly.polyIndexInArray].numEdges_XXX - 1)].faceEdge);
                        }
                        else
                        {
                            f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[f.faceIndex - 1]);
                            f.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], f.faceIndex + 1)].faceEdge);
                            f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[f.faceIndex]);

                        }

                    }
                });
                //End Parallel
            }


            //Finally - create and append vertex face edge info
            c.ar_VertexFaceEdgeInfos = new VertexFaceEdgeInfo[c.ar_Vertexs.Length];
            // This runs serially because each face edge updates the entries of both its end
            // vertices, and neighbouring edges share vertices. The value recorded is xi, the
            // edge's position in c.faceEdges, so each entry follows the list order set above:
            // internal edges, then mesh edges. Null slots are skipped, and the element is passed
            // by ref so that AddEdge updates the entry stored in the array.
            for (int xi = 0; xi < c.faceEdges.Count; xi++)
            {
                FaceEdge fe = (FaceEdge)c.faceEdges[xi];

                if (fe != null)
                {
                    VertexFaceEdgeInfo.AddEdge(ref c.ar_VertexFaceEdgeInfos[fe.vertA.vertexIndexInArray], xi);
                    VertexFaceEdgeInfo.AddEdge(ref c.ar_VertexFaceEdgeInfos[fe.vertB.vertexIndexInArray], xi);
                }
            }

            // This runs last, once every vertex's faceEdges, faces and face-edge index entries
            // exist, and calls Vertex.FindVertexEmptyFaceGroups once for each non-null vertex. An
            // empty vertex array takes the serial path for the same Partitioner reason as the
            // earlier passes.
            if (AbstractGraphicWindow.MultiThreadingDisabled || c.ar_Vertexs.Length < 1)
            {
                for (int xi = 0; xi < c.ar_Vertexs.Length; xi++)
                {
                    Vertex v = (Vertex)c.ar_Vertexs[xi];

                    if (v != null)
                    {
                        Vertex.FindVertexEmptyFaceGroups(v);
                    }
                }
            }
            else
            {
                //Parallel
                System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, c.ar_Vertexs.Length), (range, loopState) =>
                {
                    for (int xi = range.Item1; xi < range.Item2; xi++)
                    {
                        Vertex v = (Vertex)c.ar_Vertexs[xi];

                        if (v != null)
                        {
                            Vertex.FindVertexEmptyFaceGroups(v);
                        }
                    }
                });
                //End Parallel
            }


            if (preCompute == true)
            {
                for (int xi = 0; xi < c.faces.Count; xi++)
                {
                    ((Face)c.faces[xi]).indexInArray = xi;
                }

                for (int xi = 0; xi < c.faceEdges.Count; xi++)
                {
                    if (c.faceEdges[xi] != null)
                    {
                        ((FaceEdge)c.faceEdges[xi]).indexInArray = xi;
                    }
                }

                //Call from that array in pieces...
                c.internalFaceEdges = new int[internalEdges.Count];
                for (int xi = 0; xi < internalEdges.Count; xi++)
                {
                    c.internalFaceEdges[xi] = ((FaceEdge)internalEdges[xi]).indexInArray;
                }

                c.outerFaceEdges = new int[c.ar_Edges.Length];
                for (int xi = 0; xi < c.ar_Edges.Length; xi++)
                {
                    c.outerFaceEdges[xi] = c.ar_EdgeFaceInfos[xi].faceEdge != null ? c.ar_EdgeFaceInfos[xi].faceEdge.indexInArray : -1;
                }

                //MOST IMPORTANT - e.g. - return the vertexFaceEdge Groups
                int numEdges = 0;
                c.vertexNumFaceEdges = new short[c.ar_Vertexs.Length];
                for (int xi = 0; xi < c.ar_VertexFaceEdgeInfos.Length; xi++)
                {
                    numEdges += c.ar_VertexFaceEdgeInfos[xi].numEdges;
                    c.vertexNumFaceEdges[xi] = c.ar_VertexFaceEdgeInfos[xi].numEdges;
                }

                c.vertexFaceEdges = new int[numEdges];

                numEdges = 0;

                for (int xi = 0; xi < c.ar_VertexFaceEdgeInfos.Length; xi++)
                {
                    for (int xj = 0; xj < c.ar_VertexFaceEdgeInfos[xi].numEdges; xj++)
                    {
                        switch(xj)
                        {
                            case 0:
                                c.vertexFaceEdges[numEdges] = c.ar_VertexFaceEdgeInfos[xi].edge0;
                                break;
                            case 1:
                                c.vertexFaceEdges[numEdges] = c.ar_VertexFaceEdgeInfos[xi].edge1;
                                break;
                            case 2:
                                c.vertexFaceEdges[numEdges] = c.ar_VertexFaceEdgeInfos[xi].edge2;
                                break;
                            case 3:
                                c.vertexFaceEdges[numEdges] = c.ar_VertexFaceEdgeInfos[xi].edge3;
                                break;
                            case 4:
                                c.vertexFaceEdges[numEdges] = c.ar_VertexFaceEdgeInfos[xi].edge4;
                                break;
                            case 5:
                                c.vertexFaceEdges[numEdges] = c.ar_VertexFaceEdgeInfos[xi].edge5;
                                break;
                            case 6:
                                c.vertexFaceEdges[numEdges] = c.ar_VertexFaceEdgeInfos[xi].edge6;
                                break;
                            case 7:
                                c.vertexFaceEdges[numEdges] = c.ar_VertexFaceEdgeInfos[xi].edge7;
                                break;
                            default:
                                c.vertexFaceEdges[numEdges] = c.ar_VertexFaceEdgeInfos[xi].edgesExtended[xj - 8];
                                break;
                        }
                        
                       
                        numEdges++;
                    }
                }

            }


        }
    }
}
