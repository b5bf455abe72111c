/*
 * Packs UV islands by writing them to an OBJ file, reading an OBJ back and copying its texture
 * coordinates into the islands, and it also bakes a texture onto a component's polygons.
 * XAtlasPack_old writes the selected islands' world positions and UVs to XAtlasSourceFilePath and
 * reads the OBJ at XAtlasOutputFilePath. It matches each read point to its nearest UV vertex by
 * world position and computes a center and radius for each read face. XAtlasPack_TransferUVs then
 * pairs each island polygon with one unclaimed read face of equal vertex count, similar size and
 * nearby center, and writes that face's coordinates into the UV vertices;
 * XAtlasPack_TransferUVs_ByFaces does the same per triangle UV face and adds integer offsets. The
 * face flag array is shared across islands, so each read face is claimed at most once. AutoGen
 * bakes a bitmap for given polygons inside a temporary undo key, turns it into a new material on
 * those polygons, and then confirms or recovers the key.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

using SlimDX;
using LanlaNor;
using static LanlaNor.AnimationDesign.ModelDesigner;


namespace LanlaNor.AnimationDesign
{  
    public partial class UVUnwrapOp : BaseModelingOperation
    {      
        /// <summary>
        /// Triangle-based counterpart of XAtlasPack_TransferUVs: it matches each UV face of the
        /// island to one read triangle and writes that triangle's texture coordinates, shifted by
        /// offsetU and offsetV, into the UV vertices. Matched faces are marked in
        /// arFaceIndicesFlags, which the caller can share between islands so a face is taken once.
        /// tb_pt_vi must hold a UVVertex for every read point index that reaches the vertex test,
        /// since its entry is cast and dereferenced there.
        /// </summary>
        private void XAtlasPack_TransferUVs_ByFaces(int offsetU, int offsetV,
                UVIsland ufg,
                Vector3[] vPts,
                Vector3[] vTexturePoints,
                ModelFormatConverterTopLayer.FaceInts[] arFaceIndices,
                ModelFormatConverterTopLayer.FaceInts[] arFaceUVWs,
                Hashtable tb_vi_pts,
                Hashtable tb_pt_vi,
                Vector3[] arFaceIndicesGeoCenters,
                float[] arFaceIndicesGeoRadius,
                bool[] arFaceIndicesFlags)
        {  
            // World-space center and bounding radius of each UV face, keyed by the UVFace,
            // compared later against the values precomputed for the read faces.
            Hashtable tb_uvface_geo_centers = new Hashtable();

            Hashtable tb_uvface_geo_radius = new Hashtable();

            foreach (UVFace uvFace in ufg.uvFaces)
            {
                // Each UV face is treated as a triangle: only its first three corners are read.
                Vertex[] vertices = new Vertex[3];
                for (int k = 0; k < 3; k++)
                {
                    vertices[k] = uvFace.vertices[k].vertex;
                }
     
                Vector3 vSum = Vector3.Zero;
                foreach (Vertex vertex in vertices)
                {
                    // Positions are brought into world space through the owning frame's combined
                    // matrix, the same transform XAtlasPack_old applies before export and before
                    // caching worldPos.
                    vSum += Vector3.TransformCoordinate(
                        vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX,
                        vertex.component.frame.CombinedTransformationMatrix);
                }
                // The center is the plain average of the three corners; corners (0,0,0), (2,0,0)
                // and (0,2,0) give (0.667, 0.667, 0).
                vSum /= vertices.Length;

                tb_uvface_geo_centers[uvFace] = vSum;

                // The radius is the largest corner distance from the center; for the example
                // triangle the corner (2,0,0) is farthest, at length of (1.333, -0.667, 0), about
                // 1.49.
                float geoRadius = 0.0f;
                foreach (Vertex vertex in vertices)
                {
                    float l = (Vector3.TransformCoordinate(
                        vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX,
                        vertex.component.frame.CombinedTransformationMatrix) - vSum).Length();
                    if (l > geoRadius)
                    {
                        geoRadius = l;
                    }
                }

                tb_uvface_geo_radius[uvFace] = geoRadius;
            }

            // Two lookups from mesh vertex to UV vertex: tb_vertex_uvvertex keeps the single UV
            // vertex of a vertex, and tb_vertex_uvvertices collects every UV vertex the island has
            // for that vertex.
            Hashtable tb_vertex_uvvertex = new Hashtable();
            Hashtable tb_vertex_uvvertices = new Hashtable();
            foreach (UVVertex uvVertex in ufg.uvVertices)
            {        
                tb_vertex_uvvertex[uvVertex.vertex] = uvVertex;

                if (tb_vertex_uvvertices[uvVertex.vertex] == null)
                {
                    tb_vertex_uvvertices[uvVertex.vertex] = new ArrayList();
                }
                ((ArrayList)tb_vertex_uvvertices[uvVertex.vertex]).Add(uvVertex);
            }
            // After this pass, a vertex with one UV vertex keeps it in tb_vertex_uvvertex and has
            // an empty list, while a vertex with several has a null single entry and keeps its
            // list; this selects the branch taken when coordinates are written.
            foreach (Vertex vertex in tb_vertex_uvvertices.Keys)
            {
                if (((ArrayList)tb_vertex_uvvertices[vertex]).Count > 1)
                {
                    tb_vertex_uvvertex[vertex] = null;
                }
                else
                {
                    ((ArrayList)tb_vertex_uvvertices[vertex]).Clear();
                }
            }

            Hashtable tb_uvface_indexInArray = new Hashtable();

            Hashtable tb_uvface_faceIndex = new Hashtable();

            // For each UV face, all read faces are scanned in order; the first unclaimed face that
            // passes the size, position and vertex tests is taken and the scan stops.
            foreach (UVFace uvFace in ufg.uvFaces)
            {
                Vertex[] vertices = new Vertex[3];
                for (int k = 0; k < 3; k++)
                {
                    vertices[k] = uvFace.vertices[k].vertex;
                }

                for (int i = 0; i < arFaceIndices.Length; i++)
                {
                    // Faces already claimed by an earlier UV face, or by an earlier island when
                    // the flags are shared, are skipped.
                    if (arFaceIndicesFlags[i]) continue;

                    int[] indeVertices = ModelFormatConverterTopLayer.FaceInts.GetPoints(ref arFaceIndices[i]);
                    int[] indeTextures = ModelFormatConverterTopLayer.FaceInts.GetPoints(ref arFaceUVWs[i]);

                    Vector3 faceGeoCenter = arFaceIndicesGeoCenters[i];
                    float faceGeoRadius = arFaceIndicesGeoRadius[i];
         

                    // Only read triangles are compared, matching the three-corner UV faces.
                    if(indeVertices.Length == 3)
                    {
                        float facGeoRG = (float)tb_uvface_geo_radius[uvFace];

                        // Size test: the read radius must lie strictly between 0.9 and 1.1 times
                        // the UV face radius; a UV face of radius 1.49 accepts read radii from
                        // about 1.34 to 1.64.
                        if(faceGeoRadius > 0.9f * facGeoRG && faceGeoRadius < 1.1f * facGeoRG)
                        {      
                            Vector3 faceGeoCenterDiff = (Vector3)tb_uvface_geo_centers[uvFace] - faceGeoCenter;

                            // Position test: every axis of the center offset must be smaller than
                            // the read face radius, a box around the center rather than a sphere.
                            if(Math.Abs(faceGeoCenterDiff.X) < faceGeoRadius
                                && Math.Abs(faceGeoCenterDiff.Y) < faceGeoRadius
                                && Math.Abs(faceGeoCenterDiff.Z) < faceGeoRadius)
                            {
                                // Vertex test: every read corner, through its nearest UV vertex,
                                // must name one of this UV face's mesh vertices; corner order is
                                // not compared.
                                bool found = true;

                                foreach (int idx in indeVertices)
                                {
                                    if (!BaseVertex.Contains(((UVVertex)tb_pt_vi[idx]).vertex, vertices))
                                    {
                                        found = false;
                                        break;
                                    }
                                }

                                if (found)
                                {
                                    // The pairing is recorded in both directions, and the flag
                                    // stops any later UV face from taking this read face.
                                    tb_uvface_indexInArray[i] = uvFace;
                                    tb_uvface_faceIndex[uvFace] = i;

                                    arFaceIndicesFlags[i] = true;

                                    for (int j = 0; j < indeVertices.Length; j++)
                                    {
                                        // Corner j of the read face gives both the mesh vertex
                                        // and, through indeTextures[j], the packed texture
                                        // coordinate.
                                        Vertex vertex = ((UVVertex)tb_pt_vi[indeVertices[j]]).vertex;
                                        UVVertex uvVertex = (UVVertex)tb_vertex_uvvertex[vertex];
                                        // A vertex with a single UV vertex in the island gets the
                                        // coordinate directly, plus the integer offsets.
                                        if (uvVertex != null)
                                        {
                                            uvVertex.vagu = vTexturePoints[indeTextures[j]].X + offsetU;
                                            uvVertex.vagv = vTexturePoints[indeTextures[j]].Y + offsetV;
                                        }
                                        else
                                        {
                                            // A vertex with several UV vertices needs the one that
                                            // belongs to this UV face; the list is empty for
                                            // vertices that have only one.
                                            ArrayList vagUvVertices = (ArrayList)tb_vertex_uvvertices[vertex];

                                            if(vagUvVertices != null && vagUvVertices.Count > 0)
                                            {
                                                int numVAG = ufg.component.ar_VertexAttachingGroupInfos[
                                                    vertex.vertexIndexInArray].numAttachingGroups;

                                                // Attaching groups are walked by index, the first
                                                // from attachingGroup0 and later ones from
                                                // attachingGroupsExtended[index - 1]; a vertex with
                                                // exactly one group gets no coordinate from this
                                                // branch.
                                                if (numVAG != 1)
                                                {
                                                     for(int vagIndex = 0; vagIndex < numVAG; vagIndex++)
                                                    {
                                                        BasePolygon[] arPoly;
                                                        if (vagIndex == 0)
                                                        {
                                                            arPoly = VertexAttachingGroup.GetPolyArray((BaseComponent)ufg.component,
                                                            ref ufg.component.ar_VertexAttachingGroupInfos[
                                                                vertex.vertexIndexInArray].attachingGroup0);
                                                        }
                                                        else
                                                        {
                                                            arPoly = VertexAttachingGroup.GetPolyArray((BaseComponent)ufg.component,
                                                            ref ufg.component.ar_VertexAttachingGroupInfos[
                                                                vertex.vertexIndexInArray].attachingGroupsExtended[vagIndex - 1]);
                                                        }

                                                        // Within group vagIndex, the first UV vertex whose
                                                        // vag equals the index and whose uvFaces holds this
                                                        // UV face receives the offset coordinate, and the
                                                        // scan of the list ends for that group.
                                                        foreach(UVVertex uvv in vagUvVertices)
                                                        {
                                                            bool cont = false;
                                                            if(uvv.vag == vagIndex)
                                                            {    
                                                                foreach(UVFace uvf in uvv.uvFaces)
                                                                {
                                                                    if(uvf == uvFace)
                                                                    {
                                                                        uvv.vagu = vTexturePoints[indeTextures[j]].X + offsetU;
                                                                        uvv.vagv = vTexturePoints[indeTextures[j]].Y + offsetV;

                                                                        cont = true;

                                                                        break;
                                                                    }
                                                                }
                                                            }

                                                            if(cont)
                                                            {
                                                                break;
                                                            }
                                                        }   
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Only one read face is taken per UV face.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Packs the selected islands through an OBJ round trip. The steps run in order: export
        /// world positions and UVs, read the OBJ at XAtlasOutputFilePath, undo the export's Z and V
        /// flips, match points to UV vertices, then transfer per island. Both files are deleted and
        /// the form rerendered whether or not an exception was thrown inside the try block.
        /// </summary>
        private void XAtlasPack_old()
        {
            ArrayList unwrapedSelectedIslands = uvUnwrapForm.GetSelectedIslands();
            // With no island selected, the method returns before creating the Media folder or
            // touching the cursor.
            if (unwrapedSelectedIslands == null || unwrapedSelectedIslands.Count == 0) return;


            // The Media folder under the application data path is created if it is absent.
            DirectoryInfo di = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media");
            if (!di.Exists)
            {
                di.Create();
            }


            ArrayList islands = null;
            if (unwrapedSelectedIslands != null 
                && unwrapedSelectedIslands.Count > 0)
            {
                islands = unwrapedSelectedIslands;

                // The cursor is saved so it can be put back once packing and cleanup end.
                Cursor currentCursor = uvUnwrapForm.Cursor;
                uvUnwrapForm.Cursor = Cursors.WaitCursor;

                // The undo key named "Pack UV" is created and confirmed before any UV value is
                // changed.
                uvUnwrapForm.CreateTemperaryUVMoveKey("Pack UV", true);
                uvUnwrapForm.ConfirmUVMoveKey();

                try
                {

                    // Areas are summed over all selected islands; widthScale uses only the 3D
                    // total, e.g. a total of 4 gives 2048 / 2 = 1024, and a total of zero gives
                    // infinity.
                    float totalArea3D = 0.0f;
                    float totalAreaUV = 0.0f;
                    foreach (UVIsland island in islands)
                    {
                        totalArea3D += island.ComputeIsland3DArea();
                        totalAreaUV += island.ComputeUVArea();
                    }

                    float basicWidth = 2048f;
                    float widthScale = 1f * (float)basicWidth / (float)Math.Sqrt(totalArea3D);

                    // The OBJ is written in the system default encoding and replaces any existing
                    // file, since append is false.
                    using (StreamWriter streamWriter = new StreamWriter(XAtlasSourceFilePath, false, Encoding.Default))
                    {
                        int vertexCount = 0;
                        // Maps each mesh vertex to its zero-based position among the written v
                        // lines; the counter runs across all islands, so the indices of a later
                        // island continue after an earlier one's.
                        Hashtable tb_vertex_vi = new Hashtable();

                        for (int i = 0; i < islands.Count; i++)
                        {

                            UVIsland island = (UVIsland)islands[i];

                            foreach (UVVertex uvVertex in island.uvVertices)
                            {
                                Vector3 world_pos = uvVertex.vertex.component.ar_VertexGeometryInfos[uvVertex.vertex.vertexIndexInArray].vPos_XXX;
                                world_pos = Vector3.TransformCoordinate(world_pos, uvVertex.vertex.component.frame.CombinedTransformationMatrix);
                                // Z is negated on export, and the read points are negated back
                                // after import, so both sides are compared in the same space.
                                world_pos.Z = -world_pos.Z;

                                streamWriter.WriteLine("v " + GetTrimedFloatString(world_pos.X)
                                    + " " + GetTrimedFloatString(world_pos.Y)
                                    + " " + GetTrimedFloatString(world_pos.Z));
                                // V is written as 1 - v, so 0.25 becomes 0.75; the read
                                // coordinates are flipped back with the same formula.
                                streamWriter.WriteLine("vt " + GetTrimedFloatString(uvVertex.vagu) 
                                    + " " + GetTrimedFloatString(1 - uvVertex.vagv));

                                // When several UV vertices share one mesh vertex, the index of the
                                // last one written is the one face lines use.
                                tb_vertex_vi[uvVertex.vertex] = vertexCount;
                                vertexCount++;
                            }

                            foreach (Polygon p in island.polys)
                            {
                                string line = "f";
                                BaseVertex[] arVertices = BasePolygon.GetVertexArray(p);
                                BaseVertex[] arVertices2 = new BaseVertex[arVertices.Length];

                                // Winding is reversed while the first corner stays: corners a, b,
                                // c, d are written as a, d, c, b, which offsets the Z mirror so
                                // the written faces keep their facing.
                                arVertices2[0] = arVertices[0];
                                for (int j = 0; j < arVertices.Length - 1; j++)
                                {
                                    arVertices2[j + 1] = arVertices[arVertices.Length - 1 - j];
                                }

                                foreach (Vertex v in arVertices2)
                                {
                                    // OBJ indices are 1-based, so zero-based index 4 is written as
                                    // 5/5/5, the same number in the position, texture and normal
                                    // slots.
                                    int vi = (int)tb_vertex_vi[v] + 1;
                                    line += " " + vi + "/" + vi + "/" + vi;
                                }
                                streamWriter.WriteLine(line);
                            }
                        }

                        streamWriter.Close();
                        streamWriter.Dispose();

                    }
                    
                    bool readOBJ_result;
                    string mtlFileName = null;
                    bool isSkinnedMesh;
                    SkinMaterial replacingMaterial = null;

                    ArrayList textFilePathNames = new ArrayList();
                    ArrayList materialNames_BelongingToFirstListText = new ArrayList();
                    ArrayList arListOfPositions = new ArrayList();
                    ArrayList arListOfMaterialNames = new ArrayList();
                    ArrayList arListOfTexturePoints = new ArrayList();
                    ArrayList arListOfMaterialFileNames = new ArrayList();
                    ArrayList arListOfFaceIndices = new ArrayList();
                    ArrayList arListOfFaceUVWs = new ArrayList();
                    ArrayList uvBoundsString = new ArrayList();
                    ArrayList arArListOfFloats = new ArrayList();
                    ArrayList arArListOfInts = new ArrayList();
                    ArrayList arListOfExtra1 = new ArrayList();
                    ArrayList arListOfExtra2 = new ArrayList();
                    ArrayList arListOfExtra3 = new ArrayList();
                    ArrayList arListOfExtra4 = new ArrayList();
                    bool hasProgressiveMesh = false;
                    // The output OBJ is read with a null material file name; the reader fills
                    // every list declared above, but only positions, texture points and the two
                    // face arrays are used afterwards.
                    readOBJ_result = ModelFormatConverterTopLayer.ReadOBJ_Static(false, (BaseGraphicWindow)graphicWindow,
                                        XAtlasOutputFilePath, // fullpath,
                                        mtlFileName, // material file name in case * exists.
                                        out isSkinnedMesh,
                                        replacingMaterial,
                                        out textFilePathNames,
                                        out materialNames_BelongingToFirstListText,
                                        out arListOfPositions,
                                        out arListOfMaterialNames,
                                        out arListOfTexturePoints,
                                        out arListOfMaterialFileNames,
                                        out arListOfFaceIndices,
                                        out arListOfFaceUVWs,
                                        out uvBoundsString,
                                        out arArListOfFloats,
                                        out arArListOfInts,
                                        out arListOfExtra1,
                                        out arListOfExtra2,
                                        out arListOfExtra3,
                                        out arListOfExtra4,
                                        out hasProgressiveMesh);

                    // Transfer runs only when the read succeeds and yields exactly one position
                    // list, whose index 0 supplies every array used below.
                    if (readOBJ_result && arListOfPositions.Count == 1)
                    {
                        Vector3[] vTexturePoints = (Vector3[])arListOfTexturePoints[0];
                        // Texture V is flipped back with 1 - V, undoing the flip applied on
                        // export.
                        for(int i = 0; i < vTexturePoints.Length; i++)
                        {
                            vTexturePoints[i].Y = 1.0f - vTexturePoints[i].Y;
                        }

                        Vector3[] vPts = (Vector3[])arListOfPositions[0];
                        // Z is negated back so the read points lie in the same world space as the
                        // cached worldPos values.
                        for(int i = 0; i < vPts.Length; i++)
                        {
                            vPts[i].Z = -vPts[i].Z;
                        }


                        // World positions are cached on each UV vertex for the nearest-point
                        // search below.
                        foreach (UVIsland island in islands)
                        {
                            foreach (UVVertex uvVertex in island.uvVertices)
                            {
                                uvVertex.worldPos = Vector3.TransformCoordinate(
                                    uvVertex.vertex.component.ar_VertexGeometryInfos[uvVertex.vertex.vertexIndexInArray].vPos_XXX
                                    , uvVertex.vertex.component.frame.CombinedTransformationMatrix);
                            }
                        }


                        Hashtable tb_vi_pts = new Hashtable();
                        {
                            Hashtable tb_pt_vi = new Hashtable();
                            // Every read point is matched to the nearest UV vertex of any selected
                            // island by straight distance, a search over points times UV vertices;
                            // on equal distances the first one found stays because the test is
                            // strict.
                            for (int i = 0; i < vPts.Length; i++)
                            {
                                float minLength = float.MaxValue;
                                UVVertex nearestUVVertex = null;
                                foreach (UVIsland island in islands)
                                {
                                    foreach (UVVertex uvVertex in island.uvVertices)
                                    {
                                        Vector3 vd = uvVertex.worldPos - vPts[i];

                                        float l = vd.Length();

                                        if(l < minLength)
                                        {
                                            minLength = l;
                                            nearestUVVertex = uvVertex;
                                        }
                                    }
                                }

                                // tb_pt_vi maps a point index to its UV vertex, and tb_vi_pts
                                // gathers, for each UV vertex, every point index that chose it.
                                if(nearestUVVertex != null)
                                {
                                    tb_pt_vi[i] = nearestUVVertex;
                                    if(tb_vi_pts[nearestUVVertex] == null)
                                    {
                                        tb_vi_pts[nearestUVVertex] = new ArrayList();
                                    }
                                    ((ArrayList)tb_vi_pts[nearestUVVertex]).Add(i);
                                }
                            }


                            ModelFormatConverterTopLayer.FaceInts[] faceIndices = (ModelFormatConverterTopLayer.FaceInts[])arListOfFaceIndices[0];
                            ModelFormatConverterTopLayer.FaceInts[] faceUVWs = (ModelFormatConverterTopLayer.FaceInts[])arListOfFaceUVWs[0];

                            Vector3[] faceIndicesGeoCenters = new Vector3[faceIndices.Length];
                            float[] faceIndicesGeoRadius = new float[faceIndices.Length];
                            bool[] faceIndicesFlags = new bool[faceIndices.Length];
                            // Center and radius per read face are computed as for the island
                            // polygons, so the two can be compared; a read triangle (0,0,0),
                            // (2,0,0), (0,2,0) gets center (0.667, 0.667, 0) and radius about
                            // 1.49.
                            for (int i = 0; i < faceIndices.Length; i++)
                            {
                                int[] indices = ModelFormatConverterTopLayer.FaceInts.GetPoints(ref faceIndices[i]);

                                Vector3 vSum = Vector3.Zero;
                                foreach (int idx in indices)
                                {
                                    vSum += vPts[idx];
                                }
                                vSum /= indices.Length;

                                faceIndicesGeoCenters[i] = vSum;

                                float geoRadius = 0.0f;
                                foreach (int idx in indices)
                                {
                                    float l = (vPts[idx] - vSum).Length();
                                    if (l > geoRadius)
                                    {
                                        geoRadius = l;
                                    }
                                }

                                faceIndicesGeoRadius[i] = geoRadius;
                            }

                            
                            // The same flag array is passed to every island, so a face claimed by
                            // an earlier island is skipped by later ones.
                            for (int i = 0; i < islands.Count; i++)
                            {
                                UVIsland island = (UVIsland)islands[i];

                                XAtlasPack_TransferUVs(island, vPts, vTexturePoints, faceIndices, faceUVWs,
                                    tb_vi_pts, tb_pt_vi,
                                    faceIndicesGeoCenters, faceIndicesGeoRadius, faceIndicesFlags);
                            }

                        }
  
                    }
                }
                catch(Exception e)
                {
                    // Exceptions are shown only in debug mode and are otherwise ignored, so the
                    // cleanup below still runs.
                    if (AbstractGraphicWindow.DebugingStatic)
                        MessageBox.Show(e.ToString());
                }


                // clearing
                FileInfo fi = new FileInfo(XAtlasSourceFilePath);
                if (fi.Exists)
                {
                    fi.Delete();
                }

                fi = new FileInfo(XAtlasOutputFilePath);
                if (fi.Exists)
                {
                    fi.Delete();
                }

                // The form is rerendered and the saved cursor restored after the files are
                // removed.
                uvUnwrapForm.FullRender();

                uvUnwrapForm.Cursor = currentCursor;
            }
        }

        /// <summary>
        /// Writes packed texture coordinates from the read OBJ faces into one island's UV vertices,
        /// matching whole polygons of any vertex count to read faces. Coordinates are copied as
        /// read, without offsets. Claimed faces are flagged in arFaceIndicesFlags, which the caller
        /// shares between islands.
        /// </summary>
        private void XAtlasPack_TransferUVs(
            UVIsland ufg,
            Vector3[] vPts,
            Vector3[] vTexturePoints,
            ModelFormatConverterTopLayer.FaceInts[] arFaceIndices,
            ModelFormatConverterTopLayer.FaceInts[] arFaceUVWs,
            Hashtable tb_vi_pts,
            Hashtable tb_pt_vi,
            Vector3[] arFaceIndicesGeoCenters,
            float[] arFaceIndicesGeoRadius,
            bool[] arFaceIndicesFlags)
        {
            Hashtable tb_poly_geo_centers = new Hashtable();

            Hashtable tb_poly_geo_radius = new Hashtable();

            // World center and radius for each polygon, averaged over all its vertices; a square
            // with side 2 centered at the origin gives center (0,0,0) and radius about 1.414.
            foreach (Polygon polygon in ufg.polys)
            {
                BaseVertex[] vertices = BasePolygon.GetVertexArray(polygon);
                Vector3 vSum = Vector3.Zero;
                foreach(Vertex v in vertices)
                {
                    vSum += Vector3.TransformCoordinate(
                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX,
                        v.component.frame.CombinedTransformationMatrix);
                }
                vSum /= vertices.Length;

                tb_poly_geo_centers[polygon] = vSum;

                

                float geoRadius = 0.0f;
                foreach (Vertex v in vertices)
                {
                    float l = (Vector3.TransformCoordinate(
                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX,
                        v.component.frame.CombinedTransformationMatrix) - vSum).Length();
                    if(l > geoRadius)
                    {
                        geoRadius = l;
                    }
                }

                tb_poly_geo_radius[polygon] = geoRadius;
            }

            // Same single-or-list split as in the triangle version: after the second loop, a
            // vertex with several UV vertices has a null single entry and a filled list.
            Hashtable tb_vertex_uvvertex = new Hashtable();
            Hashtable tb_vertex_uvvertices = new Hashtable();
            foreach (UVVertex uvVertex in ufg.uvVertices)
            {
                tb_vertex_uvvertex[uvVertex.vertex] = uvVertex;

                if (tb_vertex_uvvertices[uvVertex.vertex] == null)
                {
                    tb_vertex_uvvertices[uvVertex.vertex] = new ArrayList();
                }
                ((ArrayList)tb_vertex_uvvertices[uvVertex.vertex]).Add(uvVertex);
            }
            foreach (Vertex vertex in tb_vertex_uvvertices.Keys)
            {
                if (((ArrayList)tb_vertex_uvvertices[vertex]).Count > 1)
                {
                    tb_vertex_uvvertex[vertex] = null;
                }
                else
                {
                    ((ArrayList)tb_vertex_uvvertices[vertex]).Clear();
                }
            }

            Hashtable tb_poly_indexInArray = new Hashtable();

            Hashtable tb_poly_faceIndex = new Hashtable();

            foreach (Polygon polygon in ufg.polys)
            {
                // Each polygon takes the first unclaimed read face that passes the tests below,
                // then stops scanning.
                for (int i = 0; i < arFaceIndices.Length; i++)
                {
                    if (arFaceIndicesFlags[i]) continue;

                    int[] indeVertices = ModelFormatConverterTopLayer.FaceInts.GetPoints(ref arFaceIndices[i]);
                    int[] indeTextures = ModelFormatConverterTopLayer.FaceInts.GetPoints(ref arFaceUVWs[i]);

                    Vector3 faceGeoCenter = arFaceIndicesGeoCenters[i];
                    float faceGeoRadius = arFaceIndicesGeoRadius[i];


                    // The read face must have as many corners as the polygon, so a quad matches
                    // only a quad.
                    if (polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX == indeVertices.Length)
                    {
                        float polyGeoRG = (float)tb_poly_geo_radius[polygon];

                        // The read radius must lie strictly between 0.9 and 1.1 times the polygon
                        // radius; for 1.414 that is about 1.27 to 1.56.
                        if (faceGeoRadius > 0.9f * polyGeoRG && faceGeoRadius < 1.1f * polyGeoRG)
                        {
                            Vector3 faceGeoCenterDiff = (Vector3)tb_poly_geo_centers[polygon] - faceGeoCenter;

                            // Each axis of the center offset must be smaller than the read face
                            // radius.
                            if (Math.Abs(faceGeoCenterDiff.X) < faceGeoRadius
                                && Math.Abs(faceGeoCenterDiff.Y) < faceGeoRadius
                                && Math.Abs(faceGeoCenterDiff.Z) < faceGeoRadius)
                            {
         
                                // Every read corner must, through its nearest UV vertex, name a
                                // vertex of this polygon.
                                BaseVertex[] vertices = BasePolygon.GetVertexArray(polygon);
                                bool found = true;
                                foreach (int idx in indeVertices)
                                {
                                    if (!BaseVertex.Contains(((UVVertex)tb_pt_vi[idx]).vertex, vertices))
                                    {
                                        found = false;
                                        break;
                                    }
                                }

                                if (found)
                                {
                                    tb_poly_indexInArray[i] = polygon;
                                    tb_poly_faceIndex[polygon] = i;

                                    // The flag keeps later polygons and later islands from
                                    // claiming this read face.
                                    arFaceIndicesFlags[i] = true;

                                    for (int j = 0; j < indeVertices.Length; j++)
                                    {
                                        Vertex vertex = ((UVVertex)tb_pt_vi[indeVertices[j]]).vertex;
                                        UVVertex uvVertex = (UVVertex)tb_vertex_uvvertex[vertex];
                                        if (uvVertex != null)
                                        {
                                            // Single-UV-vertex case: the coordinate is copied as
                                            // read.
                                            uvVertex.vagu = vTexturePoints[indeTextures[j]].X;
                                            uvVertex.vagv = vTexturePoints[indeTextures[j]].Y;
                                        }
                                        else
                                        {
                                            ArrayList vagUvVertices = (ArrayList)tb_vertex_uvvertices[vertex];

                                            if (vagUvVertices != null && vagUvVertices.Count > 0)
                                            {
                                                Vertex v = ((UVVertex)tb_pt_vi[indeVertices[j]]).vertex;
                                                BaseVertex.GetAllPolysFromAttachingGroups(v);

                                                // Groups are walked by index, the first from
                                                // attachingGroup0 and later ones from
                                                // attachingGroupsExtended[index - 1]; a vertex with
                                                // exactly one group gets no coordinate from this
                                                // branch.
                                                int numVAG = ufg.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups;

                                                if (numVAG != 1)
                                                {
                                                    for (int vagIndex = 0; vagIndex < numVAG; vagIndex++)
                                                    {
                                                        BasePolygon[] arPoly;
                                                        if (vagIndex == 0)
                                                        {
                                                            arPoly = VertexAttachingGroup.GetPolyArray((BaseComponent)ufg.component,
                                                            ref ufg.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0);
                                                        }
                                                        else
                                                        {
                                                            arPoly = VertexAttachingGroup.GetPolyArray((BaseComponent)ufg.component,
                                                            ref ufg.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagIndex - 1]);
                                                        }

                                                        // generalFlag marks membership: group polygons are
                                                        // cleared, then every island polygon is set, so a
                                                        // group polygon stays flagged only if it also
                                                        // belongs to the island. The flags are left changed
                                                        // after the call.
                                                        foreach (BasePolygon p in arPoly)
                                                        {
                                                            ((Polygon)p).generalFlag = false;
                                                        }
                                                        foreach (Polygon p in ufg.polys)
                                                        {
                                                            p.generalFlag = true;
                                                        }
                                                        // Only the group that contains the matched polygon
                                                        // writes a coordinate; the matched polygon comes
                                                        // from the island, so it is always flagged here.
                                                        foreach (BasePolygon p in arPoly)
                                                        {
                                                            if (((Polygon)p).generalFlag && (Polygon)p == polygon)
                                                            {
                                                                foreach (UVVertex uvv in vagUvVertices)
                                                                {
                                                                    // The first UV vertex of this group receives the
                                                                    // coordinate. Only the group that holds the matched
                                                                    // polygon is acted on.
                                                                    if (uvv.vag == vagIndex)
                                                                    {
                                                                        uvv.vagu = vTexturePoints[indeTextures[j]].X;
                                                                        uvv.vagv = vTexturePoints[indeTextures[j]].Y;
                                                                        break;
                                                                    }
                                                                }
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
            }   
        }



        private void MyPack(
            ArrayList islands
            )
        {

        }

        /// <summary>
        /// Bakes a texture for the given polygons and makes it their material, all inside one
        /// temporary undo key named "Bake texture" that is confirmed on success and recovered after
        /// a failed bake or an exception.
        /// </summary>
        private void AutoGen(Component component,
            ArrayList polys, 
            int txSizeGoal,
            bool fullLighting, bool sceneLighting, bool lightingOff, bool specularOff, bool topViewOnly,
            System.Drawing.Color bgColor)
        {
            // The new material's name is made unique among the library's existing names, starting
            // from Mtrl_01.
            SkinMaterial but_skinMaterial = new SkinMaterial(
                My3DUtil.GetUniqueName(modelDesigner.materialLibraryControl.GetExistingMaterialNames(),
                "Mtrl_01"));

            // The undo key is given the character holder, the component nested two lists deep, the
            // polygon list nested two lists deep, and the new material.
            ArrayList undoRedoCharacterHolders = new ArrayList();
            undoRedoCharacterHolders.Add(component.characterHolder);

            ArrayList undoRedoFrames_ArrayList = new ArrayList();
            ArrayList undoRedoFrames_All = new ArrayList();
            undoRedoFrames_All.Add(component);
            undoRedoFrames_ArrayList.Add(undoRedoFrames_All);

            ArrayList undoRedo_ArrayLists_ArrayList = new ArrayList();
            ArrayList undoRedo_ArrayList = new ArrayList();
            undoRedo_ArrayList.Add(polys);
            undoRedo_ArrayLists_ArrayList.Add(undoRedo_ArrayList);


            ArrayList alist = new ArrayList();
            alist.Add(but_skinMaterial);

            ModelDesigner.UndoRedoManager.UndoRedoFlags tempFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
            tempFlags.vertexSymmetryInfoClearingSuppressed = true;
            modelDesigner.undoRedoManager.CreateTemperaryUVBakeKey("Bake texture", alist,
                undoRedoCharacterHolders, undoRedoFrames_ArrayList, undoRedo_ArrayLists_ArrayList, tempFlags);

            Bitmap bitmap;
            ArrayList unwrapedPolys;
            ArrayList unwrapedFrames;

            // On success the bitmap, the baking units and the frame units come back through the
            // out parameters.
            if (BakeTextureInternal(modelDesigner, 
                component, 
                polys, 
                txSizeGoal, 
                fullLighting, 
                sceneLighting, 
                lightingOff, 
                specularOff,
                topViewOnly,
                bgColor,
                out bitmap, 
                out unwrapedPolys, 
                out unwrapedFrames))
            {
                // unitsDisposed keeps the finally block from disposing the baking units a second
                // time when an exception follows their disposal.
                bool unitsDisposed = false;
                try
                {
                    // The bitmap is saved as BMP to a temporary file that both the texture bundle
                    // and the material's machine path refer to.
                    string fileName = AnimationStorer.CreateTemperaryTextureFileName();
                    bitmap.Save(fileName, ImageFormat.Bmp);
                    DeviceTextureBundle But_textureBundle = DeviceTextureBundle.Create(fileName, (AbstractGraphicWindow)graphicWindow);

                    // The name stored on the object is made unique against the character's texture
                    // file names, starting from the component name plus _skin.bmp.
                    string But_fileNameOnObject = AnimationStorer.GetUniqueFileName(
                        component.Name + "_skin.bmp",
                        modelDesigner.characterCurrent.GetTexutureFileNames(), null);
                            
                    // Ambient is set to the same white as diffuse.
                    but_skinMaterial.material.Diffuse = System.Drawing.Color.White;
                    but_skinMaterial.material.Ambient = but_skinMaterial.material.Diffuse;
                    but_skinMaterial.fileNameOnMachine = fileName;
                    but_skinMaterial.fileNameOnObject = But_fileNameOnObject;
                    but_skinMaterial.textureBundle = But_textureBundle;

                    modelDesigner.materialLibraryControl.AddMaterial(but_skinMaterial);
                    foreach (Polygon p in polys)
                    {
                        p.skinMaterial = but_skinMaterial;
                    }

                    foreach (BakingTextureUnit unit in unwrapedPolys)
                    {
                        unit.Dispose();
                    }
                    unitsDisposed = true;

                    // Baking state on the character object is dropped once the units are disposed.
                    component.characterHolder.CharacterObject.textureBakingMesh = null;
                    component.characterHolder.CharacterObject.faceDrawStates = null;

                    // Each frame unit regroups its attaching before the mesh is rebuilt.
                    foreach (AutoGenUnit unit in unwrapedFrames)
                    {
                        unit.RegroupAttaching();
                    }

                    component.UpdateMesh();              

                    // The UV form is pointed at the current character, the component and the new
                    // material, so it shows the baked texture.
                    uvUnwrapForm.SetCharacter(modelDesigner.characterCurrent);
                    uvUnwrapForm.SetComponent(component);
                    uvUnwrapForm.SetTexture(but_skinMaterial);


                    // The key is confirmed only after every step above succeeds; any exception
                    // instead recovers it in the catch block.
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                    modelDesigner.undoRedoManager.RemoveRedundantData();
                }
                catch
                {
                    modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                }
                finally
                {
                    if (!unitsDisposed)
                    {
                        foreach (BakingTextureUnit unit in unwrapedPolys)
                        {
                            unit.Dispose();
                        }
                    }
                    // The bitmap is disposed on every path after a successful bake call, after its
                    // pixels have been saved to file on the normal path.
                    bitmap.Dispose();
                }
            }
            else
            {
                // A failed bake passes its bitmap and units to ReleaseFailedBake and rolls the
                // undo key back.
                ReleaseFailedBake(component, bitmap, unwrapedPolys);
                modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
            }

            // Views are refreshed whether the bake succeeded or failed.
            modelDesigner.graphicWindow.UpdateAllViews();
        }
    }
}
