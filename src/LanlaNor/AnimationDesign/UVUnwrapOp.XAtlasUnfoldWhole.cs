/*
 * Unwraps the UVs of each selected component automatically with the xatlas library, going through
 * OBJ files on disk. XAtlasUnfold_Whole writes each component that is not subdivided to
 * XAtlasSourceFilePath as world-space triangles, with one OBJ vertex per attaching group. It then
 * has xatlas chart and pack the mesh into XAtlasOutputFilePath. XAtlasUnfold_TransferUVs reads
 * that file back, matches the output triangles to the component's own faces by geometry, and
 * rewrites each vertex's attaching groups from the packed UVs, with SortAttachingInfo sharing out
 * the polygons among the groups. All of this runs inside a temporary undo key, which is confirmed
 * on success and rolled back when any step throws.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.IO;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        /// <summary>
        /// Writes a single text line: the attribute keyword followed by three space-separated
        /// values formatted by GetTrimedFloatString.
        /// </summary>
        private void WriteColorOBJ(System.Drawing.Color color, String strAttr, StreamWriter writer)
        {
            //create color attribute section
            String s = strAttr + " ";
            float u = 0.0f; //this value defaults to 0
            float v = 0.5f;
            float w = 0.5f;

            s += GetTrimedFloatString(u) + " "
               + GetTrimedFloatString(v) + " "
               + GetTrimedFloatString(w);

            writer.WriteLine(s);

        }

        /// <summary>
        /// Groups the pelt unfold groups by character holder and builds nested lists for the model
        /// designer. For each holder there is one entry in components_s and one in polygons_ss, and
        /// inside it one entry per component. The lists are filled side by side, so an index into
        /// one points at the matching item in the other.
        /// </summary>
        private void CreateUnwrapObjFile()
        {
            // Maps each character holder to the unfold groups whose component belongs to it.
            // Hashtable key order is not defined, so the order of holders in the later lists is
            // arbitrary, but it is the same for every parallel list.
            Hashtable holders = new Hashtable();
            foreach (UnfoldGroup g in peltUnfoldGroups)
            {
                if (holders[g.component.characterHolder] == null)
                {
                    holders[g.component.characterHolder] = new ArrayList();
                }
                ((ArrayList)holders[g.component.characterHolder]).Add(g);
            }

            ArrayList characterHolders = new ArrayList();
            ArrayList components_s = new ArrayList();
            ArrayList polygons_ss = new ArrayList();
            foreach (CharacterHolder ch in holders.Keys)
            {
                ArrayList groups = (ArrayList)holders[ch];

                ArrayList components_p = new ArrayList();
                components_s.Add(components_p);
                ArrayList polygons_s = new ArrayList();
                polygons_ss.Add(polygons_s);

                // Each component is recorded through its baseMeshComponent, and unfold groups are
                // compared against that base component.
                for (int i = 0; i < ch.components.Count; ++i)
                {
                    Component c = (Component)((Component)ch.components[i]).baseMeshComponent;
                    components_p.Add(c);
                    ArrayList polygons = new ArrayList();
                    polygons_s.Add(polygons);

                    // A component with no matching unfold group still adds an empty polygon list,
                    // which keeps the indices aligned with components_p.
                    foreach (UnfoldGroup g in groups)
                    {
                        if (g.component == c)
                        {
                            foreach (Polygon p in g.polys)
                            {
                                polygons.Add(p);
                            }
                            // Only the polygons of the first group for this component are taken.
                            break;
                        }
                    }
                }
            }

            modelDesigner.CreateACharacterHolderFromDuplicatingSelectedPolys(characterHolders, components_s, polygons_ss);
        }

        /// <summary>
        /// Runs the whole xatlas unfold over every component in the form. It counts triangles and
        /// asks for confirmation above the warning limit. It then opens an undo key and unwraps
        /// each component that is not subdivided through the OBJ round trip. Any exception rolls
        /// the undo key back and shows an explanatory message. The form is refreshed and the cursor
        /// restored on both paths.
        /// </summary>
        private void XAtlasUnfold_Whole()
        {
            // With nothing to unfold, the method returns before any undo key or cursor change is
            // made.
            if ((uvUnwrapForm.components == null) || (uvUnwrapForm.components.Count == 0))
                return;

            //warn total face number
            Int32 totalFaces = 0;
            foreach (Component component in uvUnwrapForm.components)
            {
                foreach (Polygon poly in component.ar_Polys)
                {
                    // A polygon with n vertices counts as n - 2 triangles, so a quad adds 2 and a
                    // pentagon adds 3.
                    totalFaces += (component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2);
                }
            }

            if (totalFaces > MaxUnfoldFacesWarningNumber)
            {
                if (DialogResult.Yes != graphicWindow.myMessageBox.Show("The number of faces involve in the unfold operation is " + totalFaces.ToString() + "\r" + "Do you want to continue?",
                    "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    return;
                }
            }

            //create a tempository group key for undo and redo
            modelDesigner.undoRedoManager.CreateTemperaryTextureGroupKey("UV unfold", null, null);

            //check folder Media exists
            DirectoryInfo folder = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media");
            // Makes sure the Media folder under the application data path exists before any work
            // starts.
            if (!folder.Exists)
            {
                folder.Create();
            }

            //change cursor to wait
            Cursor oldCursor = ((Control)uvUnwrapForm).Cursor;
            ((Control)uvUnwrapForm).Cursor = Cursors.WaitCursor;
            // Every exception in the unfold is caught below, so the cursor restore after the catch
            // always runs.
            try
            {
                // Iterates over a copy of the form's component list, so the enumeration is not
                // disturbed if that list changes while UVs are transferred.
                ArrayList split_components = new ArrayList();
                foreach (Component component in uvUnwrapForm.components)
                {
                    split_components.Add(component);
                }

                foreach (Component component in split_components)
                {
                    // Subdivided components are skipped and keep their current UVs.
                    if (!component.Subdivided)
                    {
                        Util.BuildFaces(component, true);

                        //file 1
                        using (StreamWriter writer = new StreamWriter(XAtlasSourceFilePath, false, Encoding.Default))
                        {
                            Int32[] mapsOfSplitVertices = new Int32[component.ar_Vertexs.Length];
                            Int32 indexOfVertices = 0;
                            for (int i = 0; i < component.ar_Vertexs.Length; ++i)
                            {
                                mapsOfSplitVertices[i] = indexOfVertices;

                                Vector3 v;
                                v = component.ar_VertexGeometryInfos[i].vPos_XXX;

                                // Positions go out in world space through the frame's combined
                                // matrix. TransferUVs compares the re-read positions against the
                                // same transform, so both sides must stay consistent.
                                v = Vector3.TransformCoordinate(v, component.frame.CombinedTransformationMatrix);
                                // Z is negated for the OBJ file, and TransferUVs negates it again
                                // after reading the file back.
                                v.Z = -v.Z;

                                // Copies of one vertex share the same position and differ only in
                                // their index. This keeps UV seams from existing groups separate
                                // in the input to xatlas.
                                for (int j = 0; j < component.ar_VertexAttachingGroupInfos[i].numAttachingGroups; ++j)
                                {
                                    indexOfVertices++;

                                    float u = 0;
                                    float v_u = 0;

                                    writer.WriteLine("v " + GetTrimedFloatString(v.X) + " " +
                                        GetTrimedFloatString(v.Y) + " " +
                                        GetTrimedFloatString(v.Z));
                                    // u and v_u are both zero, so every texture coordinate written
                                    // is (0, 1). xatlas replaces these values, and the 1 - v flip
                                    // is undone after reading.
                                    writer.WriteLine("vt " + GetTrimedFloatString(u) + " " + GetTrimedFloatString(1.0f - v_u));
                                }
                            }

                            foreach (Polygon poly in component.ar_Polys)
                            {
                                PolygonFaceInfo info = component.ar_PolygonFaceInfos[poly.polyIndexInArray];
                                foreach (Face face in info.faces)
                                {
                                    String strFace = "f";
                                    BaseVertex[] arVertexs = face.vertices;
                                    // Keeps the first vertex and reverses the others, so (a, b, c)
                                    // becomes (a, c, b). Together with the Z negation this gives
                                    // the winding the OBJ side expects. The array holds three
                                    // entries, matching the triangles made by BuildFaces.
                                    var reverseVertices = new BaseVertex[3];
                                    reverseVertices[0] = arVertexs[0];
                                    for (int i = 0; i < arVertexs.Length-1; ++i)
                                    {
                                        reverseVertices[i + 1] = arVertexs[arVertexs.Length - 1 - i];
                                    }

                                    foreach (Vertex v in reverseVertices)
                                    {
                                        Int32 indexOfSplitedVertex = mapsOfSplitVertices[v.vertexIndexInArray];
                                        Int32 indexOfAttachingGroup = 0;
                                        // When the vertex has several attaching groups, the group
                                        // used is the first one whose polygon array contains the
                                        // current polygon. Group 0 is used otherwise.
                                        if (component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups > 1)
                                        {
                                            for (int i = 0; i < component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups; ++i)
                                            {
                                                BasePolygon[] arPolys;
                                                if (i == 0)
                                                {
                                                     arPolys = VertexAttachingGroup.GetPolyArray(component, ref component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0);
                                                }
                                                else
                                                {
                                                    arPolys = VertexAttachingGroup.GetPolyArray(component, ref component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1]);
                                                }
                                                if (BasePolygon.Contains(poly, arPolys))
                                                {
                                                    indexOfAttachingGroup = i;
                                                    break;
                                                }
                                            }
                                        }

                                        // OBJ indices start at 1, so the index is the first copy
                                        // plus the group offset plus one. Vertex 0's second group
                                        // from the example above becomes 0 + 1 + 1 = 2. The same
                                        // number is used for position and texture coordinate
                                        // because they were written in pairs.
                                        Int32 indexOfAttachingGroup_x = indexOfSplitedVertex + indexOfAttachingGroup + 1;
                                        strFace += (" " + indexOfAttachingGroup_x.ToString() + "/" + indexOfAttachingGroup_x.ToString());
                                    }

                                    writer.WriteLine(strFace);
                                }
                            }
                        }

                        // The face data built for export is released before xatlas runs.
                        // TransferUVs builds it again when it needs it.
                        Util.RemoveFaceInfoData(component);

                        // The xatlas calls work on a global state. The file is loaded, an atlas is
                        // created, and mesh 0 (the only object written) is added before Generate.
                        XAtlasDotNet.Core.ObjLoader.LoadObj(XAtlasSourceFilePath);
                        XAtlasDotNet.Core.XAtlas.Create();
                        try
                        {
                            XAtlasDotNet.Core.XAtlas.AddMesh(0);
                            // Resolution and padding come from the form, in pixels. With texels
                            // per unit set to zero and a resolution given, the xatlas packer picks
                            // the scale needed to fit that resolution.
                            XAtlasDotNet.Core.PackOptions packOptions = XAtlasDotNet.Core.PackOptions.Default;
                            packOptions.Resolution = (uint)(uvUnwrapForm.textureResolution);
                            packOptions.BruteForce = true;
                            packOptions.Bilinear = true;
                            packOptions.RotateCharts = true;
                            packOptions.RotateChartsToAxis = true;
                            packOptions.Padding = (uint)uvUnwrapForm.textureMargin;
                            packOptions.TexelsPerUnit = 0;
                            XAtlasDotNet.Core.XAtlas.Generate(XAtlasDotNet.Core.ChartOptions.Default, packOptions);
                            XAtlasDotNet.Core.XAtlas.SaveAllMeshsObj(XAtlasOutputFilePath);
                        }
                        finally
                        {
                            // Runs even when Generate or the save throws, so the loader buffers
                            // and the atlas are freed before the exception reaches the outer
                            // catch.
                            XAtlasDotNet.Core.ObjLoader.ClearBuffers();
                            XAtlasDotNet.Core.XAtlas.Destroy();
                        }

                        // Reads XAtlasOutputFilePath, which the Generate call above has just
                        // written.
                        XAtlasUnfold_TransferUVs(component);
                    }
                }

                // Reached only when every component has finished, so the undo step covers the
                // whole batch.
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            }
            catch (Exception exception)
            {
                // Restores the state saved in the temporary key. OnUndoRedo then refreshes the
                // views, because components earlier in the batch may already have been changed.
                modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                OnUndoRedo();
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(exception.ToString());
                }
                graphicWindow.myMessageBox.Show("Unfold failed. The mesh may have vertices occupying the same space or faces with zero area. Use 'Select Same Space Vertices' and 'Select Polygons With Overlap Faces'  tools to check out.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (uvUnwrapForm != null)
            {
                uvUnwrapForm.RefreshContents();
                uvUnwrapForm.FlipStateUpdateNeeded = true;
                uvUnwrapForm.FullRender();
                drawUVInWait = true;
            }
            //change cursor back;
            ((Control)uvUnwrapForm).Cursor = oldCursor;
        }

        /// <summary>
        /// Copies the packed UVs from the xatlas output OBJ back onto the component's vertex
        /// attaching groups. Output vertices are tied to original vertices by nearest world
        /// position. Output triangles are tied to original faces by size, centroid and shared
        /// vertices. Each original vertex's output copies then become its new attaching groups.
        /// After that the mesh is rebuilt and the UV islands are regenerated.
        /// </summary>
        private void XAtlasUnfold_TransferUVs(Component component)
        {
            //read into obj data
            ArrayList positons = new ArrayList();
            ArrayList normals = new ArrayList();
            ArrayList poss = new ArrayList();
            ArrayList uvs = new ArrayList();
            ArrayList faces = new ArrayList();
            ArrayList materials = new ArrayList();
            ArrayList groups = new ArrayList();
            ArrayList materialMaps = new ArrayList();
            ArrayList gravtity_centers = new ArrayList();
            ArrayList ueVertexs = new ArrayList();
            ArrayList tangents = new ArrayList();
            ArrayList bitangents = new ArrayList();
            ArrayList bonesWeights = new ArrayList();
            ArrayList singleFaceMaterials = new ArrayList();
            ArrayList paintGroupsEtc = new ArrayList();
            Boolean del = false; Boolean dumy;
            String dummy = null; SkinMaterial dummy2 = null;

            // The reader fills many parallel lists, one entry per OBJ object. The transfer runs
            // only when the read succeeds and the file holds exactly one object, as written by
            // XAtlasUnfold_Whole. Any other case leaves the component unchanged.
            if (ModelDesigner.ModelFormatConverterTopLayer.ReadOBJ_Static(false, graphicWindow, XAtlasOutputFilePath, dummy, out dumy, dummy2, out normals, out uvs, out positons, out materials, out poss,
                                              out groups, out faces, out gravtity_centers, out materialMaps, out ueVertexs, out tangents, out bonesWeights,
                                              out bitangents, out singleFaceMaterials, out paintGroupsEtc, out del) == true && positons.Count == 1)
            {
                // Rebuilds the triangle faces that were released after export. majorLibrary then
                // holds every face of every polygon, in polygon order.
                Util.BuildFaces(component, true);
                //cross reference
                ArrayList majorLibrary = new ArrayList();
                foreach (Polygon poly in component.ar_Polys)
                {
                    PolygonFaceInfo info = component.ar_PolygonFaceInfos[poly.polyIndexInArray];
                    foreach (Face face in info.faces)
                    {
                        majorLibrary.Add(face);
                    }
                }

                // poss holds the texture coordinates here. Flipping Y undoes the 1 - v applied
                // when the file was written.
                Vector3[] posArray1 = (Vector3[])poss[0];
                for (int i = 0; i < posArray1.Length; ++i)
                {
                    posArray1[i].Y = 1.0f - posArray1[i].Y;
                }

                Vector3[] verticesArray = (Vector3[])positons[0];

                //change matrix coordinate memeber
                for (int i = 0; i < verticesArray.Length; ++i)
                {
                    // Undoes the Z negation from export, so these positions can be compared
                    // directly with majorLibraryVertexes.
                    verticesArray[i].Z = -verticesArray[i].Z;
                }

                ModelDesigner.ModelFormatConverterTopLayer.FaceInts[] arFaces = (ModelDesigner.ModelFormatConverterTopLayer.FaceInts[])faces[0];

                // These are the world positions of the original vertices, computed with the same
                // transform used for export.
                Vector3[] majorLibraryVertexes = new Vector3[component.ar_Vertexs.Length];
                for (int i = 0; i < majorLibraryVertexes.Length; ++i)
                {
                    majorLibraryVertexes[i] = Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[i].vPos_XXX, component.frame.CombinedTransformationMatrix);
                }


                //get camparing ball infor
                Hashtable majorLibraryFacesWithGravityCenters = new Hashtable();
                Hashtable majorLibraryFacesWithRaduis = new Hashtable();
                // For each original triangle this stores a centroid and a radius. The radius is
                // the largest distance from the centroid to a vertex. For the triangle (0,0,0),
                // (3,0,0), (0,3,0), the centroid is (1,1,0) and the radius is about 2.236.
                foreach (Face majorLibraryFace in majorLibrary)
                {
                    BaseVertex[] vertices = new BaseVertex[3];
                    for (int i = 0; i < 3; ++i)
                    {
                        vertices[i] = majorLibraryFace.vertices[i]; //should keep the order after rebuilding the faces
                    }

                    Vector3 gravityCenter = Vector3.Zero;
                    foreach (Vertex vertex in vertices)
                    {
                        gravityCenter += majorLibraryVertexes[vertex.vertexIndexInArray];
                    }
                    gravityCenter = gravityCenter / (float)vertices.Length;
                    majorLibraryFacesWithGravityCenters[majorLibraryFace] = gravityCenter;

                    float radius = 0.0f;
                    foreach (Vertex vertex in vertices)
                    {
                        Vector3 v = majorLibraryVertexes[vertex.vertexIndexInArray] - gravityCenter;
                        float l = v.Length();
                        if (l > radius)
                        {
                            radius = l;
                        }
                    }
                    majorLibraryFacesWithRaduis[majorLibraryFace] = radius;
                }

                //cross trans faces
                Hashtable boundVerticesWithAttachingVertices = new Hashtable();
                Hashtable transVerticesWithAttachingVertices = new Hashtable();
                // Each output vertex is tied to the original vertex nearest to it, by a
                // brute-force search over all original vertices. Several output vertices (UV seam
                // copies) can map to one original vertex. boundVerticesWithAttachingVertices keeps
                // the reverse list, in output order.
                for (int arIndex1 = 0; arIndex1 < verticesArray.Length; ++arIndex1)
                {
                    float minLength = Single.MaxValue;
                    BaseVertex vertex = null;
                    for (int j = 0; j < component.ar_Vertexs.Length; ++j)
                    {
                        Vector3 v = majorLibraryVertexes[j] - verticesArray[arIndex1];

                        float l = v.Length();
                        if (l < minLength)
                        {
                            minLength = l;
                            vertex = component.ar_Vertexs[j];
                        }
                    }

                    if (vertex != null)
                    {
                        //store it
                        transVerticesWithAttachingVertices[arIndex1] = vertex;
                        if (boundVerticesWithAttachingVertices[vertex] == null)
                        {
                            boundVerticesWithAttachingVertices[vertex] = new ArrayList();
                        }
                        ((ArrayList)boundVerticesWithAttachingVertices[vertex]).Add(arIndex1);
                    }
                }

                Hashtable mapFromInFrameViewToLibraryFaces = new Hashtable();
                //per face
                bool[] faceFlags = new bool[majorLibrary.Count];

                Hashtable mapPolyToLibraryFaces = new Hashtable();
                // points2Faces[p] will list the output triangles that use output vertex p.
                ArrayList[] points2Faces = new ArrayList[verticesArray.Length];
                for (int i = 0; i < points2Faces.Length; ++i)
                {
                    points2Faces[i] = new ArrayList();
                }

                // Every output face must find an original triangle, or an exception is thrown. The
                // caller catches it and rolls the whole batch back.
                for (int arIndex1 = 0; arIndex1 < arFaces.Length; ++arIndex1)
                {
                    int[] arFacePoints = ModelDesigner.ModelFormatConverterTopLayer.FaceInts.GetPoints(ref arFaces[arIndex1]);

                    foreach (int p in arFacePoints)
                    {
                        points2Faces[p].Add(arIndex1);
                    }

                    // the gravity centers of split points on the 3 axises representing the *new face
                    Vector3 gravityCenter = Vector3.Zero;
                    foreach (int v in arFacePoints)
                    {
                        gravityCenter += verticesArray[v];
                    }
                    gravityCenter = gravityCenter / (float)arFacePoints.Length;

                    //find out the radius of the balls of the points
                    float radius = 0.0f;
                    foreach (int v in arFacePoints)
                    {
                        Vector3 vv = verticesArray[v] - gravityCenter;
                        float l = vv.Length();
                        if (l > radius)
                        {
                            radius = l;
                        }
                    }

                    //find out the match faces
                    for (int arIndex2 = 0; arIndex2 < majorLibrary.Count; ++arIndex2)
                    {
                        // faceFlags makes sure each original triangle is claimed by at most one
                        // output face.
                        if (faceFlags[arIndex2] == false)
                        {
                            Face face = (Face)majorLibrary[arIndex2];
                            // Only three-point output faces can match. Any other face ends up in
                            // the throw below.
                            if (arFacePoints.Length == 3) //only match the face of 3 points
                            {
                                // The radii must agree within 10 percent, both bounds strict. A
                                // face radius of 2.0 accepts output radii between 1.8 and 2.2.
                                float faceRadius = (float)majorLibraryFacesWithRaduis[face];
                                //the raduis comparision
                                if (radius > 0.9f * faceRadius && radius < 1.1f * faceRadius)
                                {
                                    // Each axis of the centroid offset must stay below the output
                                    // face's radius.
                                    Vector3 v = (Vector3)majorLibraryFacesWithGravityCenters[face] - gravityCenter;
                                    //the gravity center position comparison
                                    if (Math.Abs(v.X) < radius && Math.Abs(v.Y) < radius && Math.Abs(v.Z) < radius)
                                    {
                                        //the vertex points comparison
                                        BaseVertex[] vertexList = new BaseVertex[3];
                                        for (int ii = 0; ii < 3; ++ii)
                                        {
                                            vertexList[ii] = face.vertices[ii];
                                        }

                                        // The face matches only if the nearest original vertex of
                                        // every output point is one of the triangle's three
                                        // vertices.
                                        bool matched = true;
                                        foreach (int vv in arFacePoints)
                                        {
                                            if (!BaseVertex.Contains((Vertex)transVerticesWithAttachingVertices[vv], vertexList))
                                            {
                                                matched = false;
                                                break;
                                            }
                                        }

                                        if (matched == true)
                                        {
                                            mapFromInFrameViewToLibraryFaces[arIndex1] = face;
                                            faceFlags[arIndex2] = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }


                    // Reached when no unclaimed original triangle passed all three tests.
                    if (mapFromInFrameViewToLibraryFaces[arIndex1] == null)
                    {
                        throw new Exception();
                    }
                }

                //get ud polys list for every point
                ArrayList[] psxy = new ArrayList[points2Faces.Length];
                // psxy[i] lists the distinct original polygons whose faces use output vertex i, in
                // first-seen order.
                for (int i = 0; i < points2Faces.Length; ++i)
                {
                    psxy[i] = new ArrayList();
                    foreach (int arIndex in points2Faces[i])
                    {
                        Face fxx = (Face)mapFromInFrameViewToLibraryFaces[arIndex];
                        if (!psxy[i].Contains(fxx.poly))
                        {
                            psxy[i].Add(fxx.poly);
                        }
                    }
                }

                // Original vertices that no output vertex was tied to keep their existing
                // attaching groups.
                foreach (Vertex vertex in component.ar_Vertexs)
                {
                    ArrayList arPolys1 = (ArrayList)boundVerticesWithAttachingVertices[vertex];
                    if (arPolys1 != null)
                    {
                        ArrayList polyList = new ArrayList();
                        ArrayList polyListOrg = new ArrayList();
                        ArrayList ptUVs = new ArrayList();

                        // For each output copy of this vertex, this collects the union of polygons
                        // it touches. It also keeps that copy's own polygon list and its packed
                        // UV, in parallel.
                        foreach (int majorLibrarayVertex in arPolys1)
                        {
                            ArrayList polys = psxy[majorLibrarayVertex];
                            foreach (Polygon poly in polys)
                            {
                                if (!polyList.Contains(poly))
                                {
                                    polyList.Add(poly);
                                }
                            }
                            polyListOrg.Add(polys);
                            ptUVs.Add(new Vector2(posArray1[majorLibrarayVertex].X, posArray1[majorLibrarayVertex].Y));
                        }


                        // should also check whether the belonging faces all have the same smoothing numbers
                        ArrayList vertexPolys = (ArrayList)BaseVertex.GetAllPolysFromSmoothGroups(vertex);

                        // The groups are rewritten only when the copies cover exactly the polygons
                        // reported by the vertex's smooth groups, checked by equal count and
                        // containment. Otherwise the vertex keeps its old UVs.
                        if (polyList.Count == vertexPolys.Count)
                        {
                            bool match = true;
                            foreach (Polygon p in polyList)
                            {
                                if (!vertexPolys.Contains(p))
                                {
                                    match = false;
                                    break;
                                }
                            }

                            if (match == true)
                            {
                                // SortAttachingInfo may replace, shrink or reorder both lists.
                                // Everything below reads the lists it returns.
                                SortAttachingInfo(ref ptUVs, ref polyListOrg);

                                //clear the uvs
                                component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups = (short)ptUVs.Count;
                                component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0 = new VertexAttachingGroup();
                                component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended = null;

                                if (ptUVs.Count > 1)
                                {
                                    component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended = new VertexAttachingGroup[ptUVs.Count - 1];
                                }

                                //add uv and update polys
                                for (int i = 0; i < ptUVs.Count; ++i)
                                {
                                    Vector2 attachedInfo = (Vector2)ptUVs[i];
                                    ArrayList polys = (ArrayList)polyListOrg[i];
                                    Int32[] polysPointingTo = new Int32[polys.Count];
                                    for (int j = 0; j < polys.Count; ++j)
                                    {
                                        // Groups refer to polygons by polyIndexInArray, not by
                                        // object.
                                        polysPointingTo[j] = ((Polygon)polys[j]).polyIndexInArray;
                                    }

                                    if (i == 0)
                                    {
                                        component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = attachedInfo.X;
                                        component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = attachedInfo.Y;
                                        component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.polysExtended = polysPointingTo;
                                    }
                                    else
                                    {
                                        component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[i - 1].u = attachedInfo.X;
                                        component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[i - 1].v = attachedInfo.Y;
                                        component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[i - 1].polysExtended = polysPointingTo;
                                    }
                                }
                                BaseVertex.AssignAttachingSmoothGroup(vertex);
                            }
                        }
                    }
                }

                Util.RemoveFaceInfoData(component);
                // The normals are read before UpdateMesh and applied again after it, so the
                // rebuild does not replace them.
                ArrayList normals1 = component.RetrieveNormals();
                //update mesh
                component.UpdateMesh();
                //store normal
                component.ApplyNormals(normals1);

                Hashtable originalVertices = new Hashtable();
                ArrayList uvVertexHolders = new ArrayList();
                //create all the UVVurtexHolders
                foreach (Vertex v in component.ar_Vertexs)
                {
                    // Each UVVertexHolder is keyed by its original vertex in originalVertices,
                    // which BuildUVIslands uses as a lookup.
                    UVUnwrapOp.UVVertexHolder svh = new UVUnwrapOp.UVVertexHolder(v);
                    uvVertexHolders.Add(svh);
                    originalVertices.Add(v, svh);
                }

                ArrayList uvVertices = new ArrayList();
                foreach (Object uvHolderObject in uvVertexHolders)
                {
                    foreach (UVVertex uvVertex in ((UVVertexHolder)uvHolderObject).uvVertices)
                    {
                        uvVertices.Add(uvVertex);
                    }
                }

                ArrayList parentComponents = new ArrayList();
                parentComponents.Add(component);
                ArrayList UVIslands = new ArrayList();
                UVUnwrapFormDerived.BuildUVIslands(this, parentComponents, originalVertices, UVIslands, null);


                //merge overlaped edges
                ArrayList UVEdgeList = new ArrayList();
                // An edge is reachable from each UV vertex it touches. Every flag is raised first,
                // and the next loop clears each flag the first time its edge is seen, so every
                // edge lands in UVEdgeList once.
                foreach (Object uvVertexObject in uvVertices)
                {
                    foreach (Object uvEdgeObject in ((UVVertex)uvVertexObject).uvEdges)
                    {
                        ((UVEdge)uvEdgeObject).generalFlag = true;
                    }
                }

                foreach (Object uvVertexObject in uvVertices)
                {
                    foreach (UVEdge e in ((UVVertex)uvVertexObject).uvEdges)
                    {
                        if (e.generalFlag == true)
                        {
                            e.generalFlag = false;
                            UVEdgeList.Add(e);
                        }
                    }
                }

                // Edges that are overlapped in UV space are merged, and then pivot UV vertices are
                // split, in that order.
                uvUnwrapForm.MergeOverlappedEdges(component, UVEdgeList);
                uvUnwrapForm.SplitPivotUVVertex();
            }
        }

        /// <summary>
        /// Turns one vertex's per-copy UVs and polygon lists into attaching groups in which every
        /// polygon appears in at most one group. Both lists are passed by ref because they are
        /// replaced with new lists. When no polygon appears in more than one list, nothing is
        /// changed. The returned lists can be shorter than the input, and the caller takes the
        /// group count from them.
        /// </summary>
        private void SortAttachingInfo(ref ArrayList ptUVs, ref ArrayList arPolys)
        {
            //separate the points from the polygons
            ArrayList checkedPolys = new ArrayList();
            ArrayList overlappedPolys = new ArrayList();
            // A polygon seen in more than one copy's list goes into overlappedPolys.
            for (int i = 0; i < ptUVs.Count; ++i)
            {
                ArrayList polys = (ArrayList)arPolys[i];
                foreach (Polygon p in polys)
                {
                    if (!checkedPolys.Contains(p))
                    {
                        checkedPolys.Add(p);
                    }
                    else
                    {
                        overlappedPolys.Add(p);
                    }
                }
            }

            //until there are overlapped polygons
            if (overlappedPolys.Count > 0)
            {
                // pointFlags marks copies that lost all their polygons to earlier copies in the
                // first pass.
                ArrayList ptUVs1 = new ArrayList();
                ArrayList arPolys1 = new ArrayList();
                bool[] pointFlags = new bool[ptUVs.Count];

                ArrayList usedPolys = new ArrayList();
                // Each polygon is kept only by the first copy that lists it. A copy left with
                // nothing takes back its own first polygon and is flagged. For example, A{P1,P2}
                // and B{P2} become A{P1,P2} and B{P2}, with B flagged.
                for (int i = 0; i < ptUVs.Count; ++i)
                {
                    //first whittle out the overlapped polygons
                    Vector2 pt = (Vector2)ptUVs[i];
                    ArrayList polys1 = (ArrayList)arPolys[i];
                    ArrayList polys2 = new ArrayList();
                    foreach (Polygon p in polys1)
                    {
                        if (!usedPolys.Contains(p))
                        {
                            polys2.Add(p);
                            usedPolys.Add(p);
                        }
                    }

                    //if it becomes empty, because one point may be invovled in the points belonging to the same polys
                    if (polys2.Count == 0)
                    {
                        polys2.Add(polys1[0]);
                        pointFlags[i] = true;
                    }

                    polys1 = polys2;

                    ptUVs1.Add(pt);
                    arPolys1.Add(polys1);
                }

                //then that point axis the group of a single point
                for (int i=0;i<ptUVs.Count;++i)
                {
                    // Each flagged copy swaps in a polygon taken from another copy that has more
                    // than one. In the example, B takes P1 from A, which leaves A{P2} and B{P1}.
                    if (pointFlags[i] == true)
                    {
                        ArrayList polys = (ArrayList)arPolys1[i];
                        for (int j = 0; j < ptUVs.Count; ++j)
                        {
                            if (j != i)
                            {
                                ArrayList polys11 = (ArrayList)arPolys1[j];
                                if (polys11.Count > 1)
                                {
                                    bool find = false;
                                    for (int k = 0; k < polys11.Count; ++k)
                                    {
                                        // The first polygon that differs from the flagged copy's
                                        // current one is moved over.
                                        if (polys11[k] != polys[0])
                                        {
                                            polys.Clear();
                                            polys.Add(polys11[k]);
                                            
                                            polys11.RemoveAt(k);
                                            find = true;
                                            break;
                                        }
                                    }

                                    if (find == true)
                                        break;
                                }
                            }
                        }
                    }
                }


                // From here on, the ref parameters refer to the rebuilt lists.
                ptUVs = ptUVs1;
                arPolys = arPolys1;

                if (ptUVs.Count > 1) //sort according to area
                {
                    ArrayList pairs = new ArrayList();
                    for (int i = 0; i < ptUVs.Count; ++i)
                    {
                        Vector2 pt = (Vector2)ptUVs[i];
                        ArrayList polys = (ArrayList)arPolys[i];
                        pairs.Add(new UVPolyGroup(pt, polys));
                    }
                    // The order is defined by UVPolyGroupSortClass, and each UV stays paired with
                    // its polygon list through UVPolyGroup.
                    pairs.Sort(new UVPolyGroupSortClass());
                    ptUVs.Clear();
                    arPolys.Clear();
                    foreach (UVPolyGroup pair in pairs)
                    {
                        ptUVs.Add(pair.uv);
                        arPolys.Add(pair.polys);
                    }
                }
                //make every poly in different group visible once only
                ptUVs1 = new ArrayList();
                arPolys1 = new ArrayList();

                ArrayList showedPolys = new ArrayList();

                // In sorted order, each group drops polygons already taken by earlier groups. A
                // group left empty is removed, so the group count can fall.
                for (int i = 0; i < ptUVs.Count;++i )
                {
                    Vector2 pt = (Vector2)ptUVs[i];
                    ArrayList polys = (ArrayList)arPolys[i];

                    ArrayList polys11 = new ArrayList();
                    foreach (Polygon p in polys)
                    {
                        if (!showedPolys.Contains(p))
                        {
                            polys11.Add(p);
                        }
                    }
                    polys = polys11;

                    if (polys.Count == 0)
                        continue;

                    ptUVs1.Add(pt);
                    arPolys1.Add(polys);

                    foreach (Polygon p in polys)
                    {
                        showedPolys.Add(p);
                    }
                    
                }

                // The final lists hold only groups that keep at least one polygon, and no polygon
                // appears in two groups.
                ptUVs = ptUVs1;
                arPolys = arPolys1;
            }
        }
    }
}
