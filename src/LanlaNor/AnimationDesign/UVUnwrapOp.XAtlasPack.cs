/*
 * Sends mesh geometry through the XAtlas library by way of temporary OBJ files and copies the
 * resulting UVs back onto scene objects. XAtlasUnfold_GenerateUVs loads the OBJ at
 * XAtlasSourceFilePath, has XAtlas chart and pack it, and saves the result to
 * XAtlasOutputFilePath. XAtlasUnfold_TransferUVs_ByPolygons reads that same output path back.
 * XAtlasPack builds a mesh in memory from the selected UV islands, has XAtlas repack their
 * existing UVs, writes and rereads XAtlasOutputFilePath, and hands the result to
 * XAtlasPack_TransferUVs_ByFaces for each island. The file round trip carries only positions,
 * coordinates and face indices, so output is linked back to scene vertices and polygons by nearest
 * world position and by face centre and size. The static ObjLoader and XAtlas state is used in a
 * Create, work, ClearBuffers and Destroy order.
 */
using System.Collections;
using SlimDX;
using System.IO;
using System;
using System.Windows.Forms;
using XAtlasDotNet.Core;
using static LanlaNor.AnimationDesign.ModelDesigner;


namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp:BaseModelingOperation
    {
        /// <summary>
        /// Copies coordinates from the XAtlas output OBJ onto the group's VertexInfo objects (vagu,
        /// vagv), but only when every real vertex and every polygon of the group can be matched to
        /// the output. If any check fails, the method returns without changing any UV, and the
        /// caller gets no indication of which case happened.
        /// </summary>
        void XAtlasUnfold_TransferUVs_ByPolygons(UnfoldGroup ufg)
        {
            // These lists only receive the out parameters of ReadOBJ_Static, which replace the
            // empty lists allocated here.
            ArrayList ar_Path = new ArrayList();
            ArrayList ar_Filename = new ArrayList();
            ArrayList ar_Vpos = new ArrayList();
            ArrayList ar_Vnormal = new ArrayList();
            ArrayList ar_Vertex = new ArrayList();
            ArrayList ar_VertexFloats = new ArrayList();
            ArrayList ar_Faces = new ArrayList();
            ArrayList ar_FaceFloats = new ArrayList();
            ArrayList ar_isLeftHanded = new ArrayList();
            ArrayList ar_rot_center = new ArrayList();
            ArrayList ar_rot_quaternion = new ArrayList();
            ArrayList ar_scaling = new ArrayList();
            ArrayList ar_rot_axis = new ArrayList();
            ArrayList ar_rot_angle = new ArrayList();
            ArrayList ar_pos_trans = new ArrayList();


            bool isRiggedModel = false;
            bool CorrectForBlenderScaling = false;
            string animMeshImportScaleFactorString = null;
            SkinMaterial skinMaterialSettings = null;


            // Reads the file at XAtlasOutputFilePath, the path XAtlasUnfold_GenerateUVs saves to.
            if (ModelFormatConverterTopLayer.ReadOBJ_Static(false, this.graphicWindow, XAtlasOutputFilePath, 
                animMeshImportScaleFactorString, out CorrectForBlenderScaling,
                        skinMaterialSettings, out ar_Path, out ar_Filename, out ar_Vpos,
                        out ar_Vnormal, out ar_Vertex, out ar_VertexFloats, out ar_Faces, out ar_FaceFloats, out ar_isLeftHanded, out ar_rot_center,
                        out ar_rot_quaternion, out ar_scaling, out ar_rot_axis, out ar_rot_angle,
                        out ar_pos_trans,
                        out isRiggedModel))
            {
                    // Only a result holding exactly one mesh is used. With zero or several meshes
                    // nothing is transferred.
                    if(ar_Vpos.Count==1)
                    {
                        Vector3[] newUV_Positions = (Vector3[])ar_Vertex[0];
                        for (int k = 0; k < newUV_Positions.Length; k++)
                        {
                            // Flips V, for example 0.25 becomes 0.75. This is done in place on the
                            // array read from the file.
                            newUV_Positions[k].Y=(1f-newUV_Positions[k].Y);
                        }

                        Vector3[] precomputedGeomPoints = (Vector3[])ar_Vpos[0];
                        ModelFormatConverterTopLayer.FaceInts[] precomputedGeomFaces = (ModelFormatConverterTopLayer.FaceInts[])ar_Faces[0];
                        for (int k = 0; k < precomputedGeomPoints.Length; k++)
                        {
                            // Mirrors Z so the output points can be compared directly with the
                            // worldPos values computed below.
                            precomputedGeomPoints[k].Z = -precomputedGeomPoints[k].Z;
                        }

                        // Caches each vertex's world position once for the nearest-point search.
                        // Hole-fill vertices are left out here and in every later match.
                        foreach (VertexInfo vif in ufg.vertexInfos)
                        {
                            if (!vif.isHoleFillVertex)
                            {
                                vif.worldPos = Vector3.TransformCoordinate(vif.vertex.component.ar_VertexGeometryInfos[vif.vertex.vertexIndexInArray].vPos_XXX,
                                vif.vertex.component.frame.CombinedTransformationMatrix);
                            }
                        }

                        // For each polygon, stores the average of its transformed corners and the
                        // largest corner distance from that average. For example, a square with
                        // corners at (±1,±1,0) gets centre (0,0,0) and radius √2 ≈ 1.414.
                        Hashtable ht_Polygon_C = new Hashtable();
                        Hashtable ht_Polygon_R = new Hashtable();
                        foreach (Polygon p in ufg.polys)
                        {
                            BaseVertex[] varray = Polygon.GetVertexArray(p);
                            Vector3 center = Vector3.Zero;
                            // The foreach casts every BaseVertex in the array to Vertex.
                            foreach (Vertex v in varray)
                            {
                                center += Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX,
                                    v.component.frame.CombinedTransformationMatrix);
                            }
                            center /= varray.Length;

                            ht_Polygon_C[p] = center;

                            float radius = 0;
                            foreach (Vertex v in varray)
                            {
                                Vector3 pos = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX,
                                        v.component.frame.CombinedTransformationMatrix);
                                float tmpr = (pos - center).Length();
                                if (tmpr > radius)
                                {
                                    radius = tmpr;
                                }
                            }
                            ht_Polygon_R[p] = radius;
                        }
                        // ht_G_V_Precomputed_Polys maps an output point index to its nearest
                        // VertexInfo, despite its name. ht_G_V_Precomputed_VertexInfos maps a
                        // VertexInfo to the list of output point indices nearest to it. Several
                        // points can share one vertex, as when one position appears in more than
                        // one chart.
                        Hashtable ht_G_V_Precomputed_VertexInfos = new Hashtable();
                        Hashtable ht_G_V_Precomputed_Polys = new Hashtable();

                        // Brute-force search, costing output points × group vertices distance
                        // tests.
                        for (int k = 0; k < precomputedGeomPoints.Length; k++)
                        {
                            float minDistance = float.MaxValue;
                            VertexInfo nearestVInfo = null;

                            foreach (VertexInfo vif in ufg.vertexInfos)
                            {
                                if (!vif.isHoleFillVertex)
                                {
                                    float dist = (vif.worldPos - precomputedGeomPoints[k]).Length();
                                    // The comparison is strict, so on equal distances the vertex
                                    // met first in ufg.vertexInfos wins.
                                    if (dist < minDistance)
                                    {
                                        minDistance = dist;
                                        nearestVInfo = vif;
                                    }
                                }
                            }
                            // Stays null only when the group has no non-hole-fill vertex.
                            if (nearestVInfo != null)
                            {
                                ht_G_V_Precomputed_Polys[k] = nearestVInfo;

                                if (ht_G_V_Precomputed_VertexInfos[nearestVInfo] == null)
                                {
                                    ht_G_V_Precomputed_VertexInfos[nearestVInfo] = new ArrayList();
                                }
                                ((ArrayList)ht_G_V_Precomputed_VertexInfos[nearestVInfo]).Add(k);
                            }
                        }

                        //Check if all the geometry in the selection is covered by at 
                        //least one nearest point in the precomputed geometry set.
                        //If so, procceed.
                        int realVertexCount=0;
                        foreach (object oo in ufg.vertexInfos)
                        {
                            VertexInfo vif = (VertexInfo)oo;
                            if (!vif.isHoleFillVertex)
                            {
                                realVertexCount++;
                            }
                        }
                        // Keys of ht_G_V_Precomputed_VertexInfos are real vertices only, so equal
                        // counts mean every real vertex was nearest to at least one output point.
                        // This also guarantees the list lookup at the UV assignment finds an
                        // entry.
                        if (realVertexCount == ht_G_V_Precomputed_VertexInfos.Count)
                        {
                            Hashtable ht_P_Covered = new Hashtable();
                            // Parallel to ufg.polys. It stops one polygon from being claimed by
                            // two output faces.
                            bool[] isMatched = new bool[ufg.polys.Count];
                            // For each output face, computes the same centre and radius measure as
                            // for the scene polygons, then looks for an unclaimed polygon that
                            // fits it.
                            for (int i = 0; i < precomputedGeomFaces.Length; i++)
                            {
                                ModelFormatConverterTopLayer.FaceInts facei = precomputedGeomFaces[i];
                                int[] precomputedPoints = ModelFormatConverterTopLayer.FaceInts.GetPoints(ref precomputedGeomFaces[i]);
                                Vector3 centeri = Vector3.Zero;
                                foreach (int k in precomputedPoints)
                                {
                                    centeri += precomputedGeomPoints[k];
                                }
                                centeri /=(float)precomputedPoints.Length;
                                float radiusi = 0;
                                foreach (int k in precomputedPoints)
                                {
                                    float tmpr = (precomputedGeomPoints[k] - centeri).Length();
                                    if (tmpr > radiusi)
                                    {
                                        radiusi = tmpr;
                                    }
                                }
                                for (int k=0; k< ufg.polys.Count; k++)
                                {
                                    if (!isMatched[k])
                                    {
                                        Polygon p = (Polygon)ufg.polys[k];
                                        // The polygon and the face must first have the same corner
                                        // count.
                                        if (p.component.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX == precomputedPoints.Length)
                                        {
                                            float radiusp = (float)ht_Polygon_R[p];
                                            // The radii must agree within ±10%. For a polygon
                                            // radius of 2.0, the face radius must lie strictly
                                            // between 1.8 and 2.2.
                                            if ((radiusi > radiusp * 0.9f) && (radiusi < radiusp * 1.1f))
                                            {
                                                Vector3 centerp = (Vector3)ht_Polygon_C[p];
                                                Vector3 centerDif = centerp - centeri;
                                                // Per-axis box test against the face radius. With
                                                // radiusi 1.0, a centre difference of (0.5, -0.3,
                                                // 0.9) passes, while an X difference of 1.2 fails.
                                                if ((Math.Abs(centerDif.X) < radiusi) && (Math.Abs(centerDif.Y) < radiusi) && (Math.Abs(centerDif.Z) < radiusi))
                                                {
                                                    BaseVertex[] varry = Polygon.GetVertexArray(p);
                                                    //check if the precomputedPointsare part of the same polygon.
                                                    bool isAllPartOfSamePoly = true;
                                                    foreach (int pointIndex in precomputedPoints)
                                                    {
                                                        // Each corner of the output face must resolve,
                                                        // through its nearest vertex, to a vertex of this
                                                        // polygon.
                                                        if (!Vertex.Contains(((VertexInfo)ht_G_V_Precomputed_Polys[pointIndex]).vertex, varry))
                                                        {
                                                            isAllPartOfSamePoly = false;
                                                            break;
                                                        }
                                                    }
                                                    if (isAllPartOfSamePoly)
                                                    {
                                                        ht_P_Covered[i]=p;
                                                        isMatched[k] = true;
                                                        // Stops at the first fitting polygon, so each face
                                                        // claims at most one polygon, taken in ufg.polys
                                                        // order.
                                                        break;
                                                    }
                                                   
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            //Process vertex inputinfos, use faces 
                            foreach (object oo in ufg.polys)
                            {
                                ((Polygon)oo).generalFlag = true;
                            }
                            // generalFlag is reused as an "unmatched" marker. It is set on every
                            // polygon of the group and cleared on each one that some face claimed,
                            // which overwrites any earlier value of the flag.
                            foreach (int k in ht_P_Covered.Keys)
                            {
                                ((Polygon)ht_P_Covered[k]).generalFlag = false;
                            }
                            bool allProccessed = true;
                            foreach (object oo in ufg.polys)
                            {
                                if (((Polygon)oo).generalFlag)
                                {
                                    allProccessed = false;
                                    break;
                                }
                            }

                            // The transfer is all or nothing. UVs are written only when every
                            // polygon in the group was matched.
                            if (allProccessed)
                            {
                                foreach (VertexInfo vif in ufg.vertexInfos)
                                {
                                    if (!vif.isHoleFillVertex)
                                    {
                                        // Takes the first output point recorded for the vertex.
                                        // The same index k then selects the coordinate from
                                        // newUV_Positions.
                                        int k = (int)(((ArrayList)ht_G_V_Precomputed_VertexInfos[vif])[0]);
                                        vif.vagu=newUV_Positions[k].X;
                                        vif.vagv=newUV_Positions[k].Y;
                                    }
                                }
                            }
                        }
                    }
            }
            // Every failed check above falls through to here with the group's UVs untouched.
            return;
        }

 

        /// <summary>
        /// Loads the OBJ at XAtlasSourceFilePath, has XAtlas generate and pack charts for its first
        /// shape, and saves the result to XAtlasOutputFilePath. Failures to load, or a file with no
        /// shapes, throw with the accumulated status text as the message.
        /// </summary>
        void XAtlasUnfold_GenerateUVs(UnfoldGroup ufg)
        {
            string textString = string.Empty;

            // Buffers are cleared before throwing, so no loader state is left behind for the next
            // call.
            if (!ObjLoader.LoadObj(XAtlasSourceFilePath))
            {
                textString += "\rFailed to load obj file ";
                ObjLoader.ClearBuffers();
                throw new Exception(textString);
            }               
            else
            { textString += "\rLoaded obj file " + XAtlasSourceFilePath; }

            if (ObjLoader.GetShapeCount() == 0)
            {
                textString += "\rNo shapes have been created.";
                ObjLoader.ClearBuffers();
                throw new Exception(textString);
            }

            // Shape 0 is fetched here only to add its description to the status text.
            Shape shape = new Shape();
            ObjLoader.GetShape(0, ref shape);
            textString += "\rCreated shape = " + shape.ToString();
            // Each Create is paired with Destroy in the finally block, which also runs if AddMesh,
            // Generate or the save throws.
            XAtlas.Create();
            try
            {
                // Adds the first loaded shape as the mesh to chart.
                var result = XAtlas.AddMesh(0);
                textString += "\rAdded mesh = " + result.ToString();
                // Fixed settings: a 2048 atlas with no free rotation but with charts turned to
                // align with an axis. With TexelsPerUnit 2048, one world unit of chart length
                // spans 2048 texels.
                PackOptions packOptions = PackOptions.Default;
                packOptions.Resolution = 2048;
                packOptions.RotateCharts = false;
                packOptions.RotateChartsToAxis = true;
                packOptions.TexelsPerUnit = 2048f;

                XAtlas.Generate(ChartOptions.Default, packOptions);

                // The saved file is what XAtlasUnfold_TransferUVs_ByPolygons reads back.
                bool save_obj_success = XAtlas.SaveAllMeshsObj(XAtlasOutputFilePath);
                textString += "\rsave_obj_success = " + save_obj_success.ToString();
            }
            finally
            {
                // Runs whether or not packing succeeded, so the static loader and atlas state is
                // released every time.
                ObjLoader.ClearBuffers();
                XAtlas.Destroy();
            }
        }

        /// <summary>
        /// Repacks the selected UV islands (or, for a tile pack with nothing selected, the islands
        /// in the current tile) by running their current UVs through XAtlas with the form's pack
        /// settings. The packed result is then read back and copied onto the islands. offsetU and
        /// offsetV are only passed on to XAtlasPack_TransferUVs_ByFaces.
        /// </summary>
        void XAtlasPack(bool isTilePack, int offsetU, int offsetV)
        {
            ArrayList selectedIsland = uvUnwrapForm.GetSelectedIslands();
            // With no selection, only a tile pack falls back to the islands in the tile.
            // Otherwise, or if that list is also empty, the method returns before the cursor or
            // any file is touched.
            if ((selectedIsland == null) || (selectedIsland.Count == 0))
            {
                if (isTilePack)
                {
                    selectedIsland = uvUnwrapForm.GetIslandsInTile();
                }
                if ((selectedIsland == null) || (selectedIsland.Count == 0))
                {
                    return;
                }
            }

            // For a normal pack, islands with identical UVs are reduced to one representative
            // each, so a shared layout is packed only once.
            if (!isTilePack)
            {
                ArrayList _sl = new ArrayList();
                foreach (UVIsland _o in selectedIsland)
                {
                    // generalFlag is reset here because it is reused below as an "already
                    // represented" marker. UV rects are computed for every island before any
                    // IsSameUV comparison.
                    _o.generalFlag = false;
                    _o.ComputeUVRect();
                }

                for (int _i = 0; _i < selectedIsland.Count; _i++)
                {
                    UVIsland _i1 = (UVIsland)selectedIsland[_i];
                    if (_i1.generalFlag)
                    {
                        continue;
                    }
                    // The representative defaults to the first island of a match set. It is
                    // replaced by any later identical island whose first polygon is a copy source.
                    // For example, if A, B and C match and only C is a copy source, C is packed
                    // and A and B are skipped. If several are copy sources, the last one wins.
                    UVIsland rep1 = _i1;
                    for (int _j = _i + 1; _j < selectedIsland.Count; _j++)
                    {
                        UVIsland _i2 = (UVIsland)selectedIsland[_j];
                        if (_i2.IsSameUV(_i1))
                        {
                            _i2.generalFlag = true;
                            if (((Polygon)_i2.polys[0]).isUVTopoCopySrc)
                            {
                                rep1 = _i2;
                            }
                        }
                    }
                    _sl.Add(rep1);
                }
                selectedIsland = _sl;
            }

            // Makes sure a Media folder exists under the application data folder.
            DirectoryInfo dr = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media");
            if (!dr.Exists)
            { dr.Create(); }

            // The old cursor is restored at the end of the method, after the cleanup.
            Cursor oldCursor = uvUnwrapForm.Cursor;
            uvUnwrapForm.Cursor = Cursors.WaitCursor;

            // These calls run before the try, so they happen before any UV changes.
            uvUnwrapForm.CreateTemperaryUVMoveKey("Pack UV", true);
            uvUnwrapForm.ConfirmUVMoveKey();

            try{

                // One position and one UV slot are reserved per UV vertex, so totalVC and totalUVC
                // are equal. Each face takes three indices, so faces are treated as triangles.
                int totalVC = 0;
                int totalUVC = 0;
                int totalFC = 0;
                foreach (UVIsland ui in selectedIsland)
                {
                    totalVC += ui.uvVertices.Count;
                    totalUVC += ui.uvVertices.Count;
                    totalFC += 3 * ui.uvFaces.Count;
                }

                Vector3[] ov = new Vector3[totalVC];
                Vector2[] ouv = new Vector2[totalUVC];
                uint[] oFace = new uint[totalFC];
                uint ovnum = 0;
                uint ofnum = 0;
                Hashtable ht_OV_Index = new Hashtable();
                Hashtable ht_C_OV_Index = new Hashtable();

                foreach (UVIsland ui in selectedIsland)
                {
                    for (int _s = 0; _s < ui.uvVertices.Count; _s++)
                    {
                        UVVertex _uv = (UVVertex)ui.uvVertices[_s];
                        ov[ovnum] = BaseVertex.ComputeWorldPosition(_uv.vertex);
                        // Z is mirrored and V flipped (1 − v) on the way out. The same flips are
                        // applied again after reading the output, which brings values back into
                        // scene space.
                        ov[ovnum].Z = -ov[ovnum].Z;
                        ouv[ovnum] = new Vector2(_uv.vagu, 1f - _uv.vagv);
                        // Global index of each UV vertex across all islands. The face loop below
                        // looks up its corners here, so a face's vertices must belong to the
                        // uvVertices of the same or an earlier island.
                        ht_OV_Index[_uv] = ovnum;
                        ht_C_OV_Index[_uv] = ovnum;
                        ovnum++;
                    }
                    for (int _s = 0; _s < ui.uvFaces.Count; _s++)
                    {
                        UVFace _uv = (UVFace)ui.uvFaces[_s];
                        // Corners are written in the order 0, 2, 1, which reverses the winding.
                        // This matches the Z mirroring of the positions.
                        oFace[3 * ofnum] = (uint)ht_OV_Index[_uv.vertices[0]];
                        oFace[3 * ofnum + 1] = (uint)ht_OV_Index[_uv.vertices[2]];
                        oFace[3 * ofnum + 2] = (uint)ht_OV_Index[_uv.vertices[1]];
                        ofnum++;
                    }
                }


                // Flattens the arrays for the loader. Vertex 2 fills vertCoords[6..8] and
                // uvCoords[4..5].
                float[] vertCoords = new float[3 * ov.Length];
                float[] uvCoords = new float[2 * ouv.Length];

                for (int cz = 0; cz < ov.Length; cz++)
                {
                    vertCoords[3 * cz] = ov[cz].X;
                    vertCoords[3 * cz + 1] = ov[cz].Y;
                    vertCoords[3 * cz + 2] = ov[cz].Z;
                }

                for (int cz = 0; cz < ouv.Length; cz++)
                {
                    uvCoords[2 * cz] = ouv[cz].X;
                    uvCoords[2 * cz + 1] = ouv[cz].Y;
                }

                MeshDes md = new MeshDes();
                md.Positions = vertCoords;
                md.Texcoords = uvCoords;
                md.Indices = oFace;


                // Creates the loader shape that the Set calls and AddUVMesh below address as index
                // 0.
                ObjLoader.AddShape();

                // Each buffer is handed to the loader only when its guard count is non-zero.
                if (md.PositionsCount != 0)
                {
                    ObjLoader.SetMeshPositions(0, md.Positions, md.PositionsCount, false);
                }
                if (md.NormalsCount != 0)
                {
                    ObjLoader.SetMeshNormals(0, md.Normals, md.NormalsCount, false);
                }
                if (md.TexcoordsCount != 0)
                {
                    ObjLoader.SetMeshIndices(0, md.Indices, md.IndicesCount, false);
                }
                if (md.IndicesCount != 0)
                {
                    ObjLoader.SetMeshTexcoords(0, md.Texcoords, md.TexcoordsCount, false);
                }

                XAtlas.Create();
                try
                {
                    // Adds shape 0 as a mesh that carries its own UVs.
                    var result = XAtlas.AddUVMesh(0);




                    // Options come from the form. Padding is the texture margin in texels. When
                    // density is kept, TexelsPerUnit equals the resolution (1024 gives 1024 texels
                    // per unit). Otherwise 0 leaves the scale to XAtlas.
                    PackOptions packOptions = PackOptions.Default;
                    packOptions.Resolution = (uint)uvUnwrapForm.textureResolution;
                    packOptions.BruteForce = true;
                    packOptions.Bilinear = true;
                    packOptions.RotateCharts = uvUnwrapForm.RotateIslands_Pack;
                    packOptions.RotateChartsToAxis = uvUnwrapForm.OrientIslands_Pack;
                    packOptions.Padding = (uint)uvUnwrapForm.textureMargin;
                    packOptions.TexelsPerUnit = uvUnwrapForm.MaintainDensity_Pack ? uvUnwrapForm.textureResolution : 0;

                    ChartOptions co = ChartOptions.Default;
                    // UseInputMeshUvs makes the charts come from the islands' existing UVs instead
                    // of a fresh unwrap, so the islands are only packed.
                    co.UseInputMeshUvs = true;

                    XAtlas.Generate(co, packOptions);

                    // Saves the packed result, which is read straight back below.
                    XAtlas.SaveAllMeshsObj(XAtlasOutputFilePath);
                }
                finally
                {
                    // Releases the static loader and atlas state even when Generate or the save
                    // throws.
                    ObjLoader.ClearBuffers();
                    XAtlas.Destroy();
                }

                // As in the transfer method, these lists are replaced by the out parameters of
                // ReadOBJ_Static.
                ArrayList ar_Path = new ArrayList();
                ArrayList ar_Filename = new ArrayList();
                ArrayList ar_Vpos = new ArrayList();
                ArrayList ar_Vnormal = new ArrayList();
                ArrayList ar_Vertex = new ArrayList();
                ArrayList ar_VertexFloats = new ArrayList();
                ArrayList ar_Faces = new ArrayList();
                ArrayList ar_FaceFloats = new ArrayList();
                ArrayList ar_isLeftHanded = new ArrayList();
                ArrayList ar_rot_center = new ArrayList();
                ArrayList ar_rot_quaternion = new ArrayList();
                ArrayList ar_scaling = new ArrayList();
                ArrayList ar_rot_axis = new ArrayList();
                ArrayList ar_rot_angle = new ArrayList();
                ArrayList ar_pos_trans = new ArrayList();




                bool isRiggedModel = false;
                bool CorrectForBlenderScaling = false;
                string animMeshImportScaleFactorString = null;
                SkinMaterial skinMaterialSettings = null;



                if (ModelFormatConverterTopLayer.ReadOBJ_Static(false, this.graphicWindow, XAtlasOutputFilePath, animMeshImportScaleFactorString, out CorrectForBlenderScaling,
                    skinMaterialSettings, out ar_Path, out ar_Filename, out ar_Vpos,
                    out ar_Vnormal, out ar_Vertex, out ar_VertexFloats, out ar_Faces, out ar_FaceFloats,
                    out ar_isLeftHanded, out ar_rot_center,
                    out ar_rot_quaternion, out ar_scaling, out ar_rot_axis, out ar_rot_angle,
                    out ar_pos_trans,
                    out isRiggedModel))
                {
                    // Only a single-mesh result is transferred. Otherwise the islands keep their
                    // pre-pack UVs.
                    if (ar_Vpos.Count == 1)
                    {
                        Vector3[] newUV_Positions = (Vector3[])ar_Vertex[0];
                        for(int k=0; k<newUV_Positions.Length; k++)
                        {
                            // Undoes the V flip applied when the coordinates were written out.
                            newUV_Positions[k].Y = (1f - newUV_Positions[k].Y);
                        }

                        Vector3[] precomputedGeomPoints = (Vector3[])ar_Vpos[0];
                        for (int k = 0; k < precomputedGeomPoints.Length; k++)
                        {
                            // Undoes the Z mirroring, so output points are in the same space as
                            // the uv.worldPos values computed next.
                            precomputedGeomPoints[k].Z = -precomputedGeomPoints[k].Z;
                        }
                        // Caches the world position of every UV vertex in the selected islands for
                        // the nearest-point search.
                        foreach (object oou in selectedIsland)
                        {
                            UVIsland ui = (UVIsland)oou;
                            foreach (UVVertex uv in ui.uvVertices)
                            {
                                uv.worldPos = Vector3.TransformCoordinate(uv.vertex.component.ar_VertexGeometryInfos[
                                uv.vertex.vertexIndexInArray].vPos_XXX, uv.vertex.component.frame.CombinedTransformationMatrix);
                            }
                        }

                        // ht_G_V_Precomputed_UVVertexs maps an output point index to its nearest
                        // UV vertex. ht_G_V_Precomputed_UVVertexVectors maps a UV vertex to the
                        // list of output point indices nearest to it.
                        Hashtable ht_G_V_Precomputed_UVVertexVectors = new Hashtable();
                        Hashtable ht_G_V_Precomputed_UVVertexs = new Hashtable();

                        // The search spans every selected island, not just one, and on equal
                        // distances the first vertex met wins.
                        for (int k = 0; k < precomputedGeomPoints.Length; k++)
                        {
                            float minDistance = float.MaxValue;
                            UVVertex nearestUV = null;

                            foreach (object oou in selectedIsland)
                            {
                                UVIsland ui = (UVIsland)oou;
                                foreach (UVVertex uv in ui.uvVertices)
                                {
                                    float dist = (uv.worldPos - precomputedGeomPoints[k]).Length();
                                    if (dist < minDistance)
                                    {
                                        minDistance = dist;
                                        nearestUV = uv;
                                    }
                                }
                            }
                            if (nearestUV != null)
                            {
                                ht_G_V_Precomputed_UVVertexs[k] = nearestUV;

                                if (ht_G_V_Precomputed_UVVertexVectors[nearestUV] == null)
                                {
                                    ht_G_V_Precomputed_UVVertexVectors[nearestUV] = new ArrayList();
                                }
                                ((ArrayList)ht_G_V_Precomputed_UVVertexVectors[nearestUV]).Add(k);
                            }
                        }
                        // Both face arrays of the single mesh are read here and handed unchanged
                        // to the per-island transfer.
                        ModelFormatConverterTopLayer.FaceInts[] precomputedFaces0 = (ModelFormatConverterTopLayer.FaceInts[])ar_Faces[0];
                        ModelFormatConverterTopLayer.FaceInts[] precomputedFaces1 = (ModelFormatConverterTopLayer.FaceInts[])ar_FaceFloats[0];


                        // Each output face's corner average and largest corner distance are
                        // computed once here for all islands. The single processed array is shared
                        // by every island's call below and is not reset between islands.
                        Vector3[] preComputed_FacePoints = new Vector3[precomputedFaces0.Length];
                        float[] preComputed_FaceRadii = new float[precomputedFaces0.Length];
                        bool[] processed = new bool[precomputedFaces0.Length];

                        for (int i = 0; i < precomputedFaces0.Length; i++)
                        {
                            ModelFormatConverterTopLayer.FaceInts facei = precomputedFaces0[i];
                            int[] precomputedPoints = ModelFormatConverterTopLayer.FaceInts.GetPoints(ref precomputedFaces0[i]);
                            Vector3 centeri = Vector3.Zero;
                            foreach (int k in precomputedPoints)
                            {
                                centeri += precomputedGeomPoints[k];
                            }
                            centeri /= (float)precomputedPoints.Length;
                            float radiusi = 0;
                            foreach (int k in precomputedPoints)
                            {
                                float tmpr = (precomputedGeomPoints[k] - centeri).Length();
                                if (tmpr > radiusi)
                                {
                                    radiusi = tmpr;
                                }
                            }
                            preComputed_FacePoints[i] = centeri;
                            preComputed_FaceRadii[i] = radiusi;
                        }              

                        // Runs the transfer once per island that was actually packed, so islands
                        // dropped as duplicates are not passed in.
                        foreach (object oo in selectedIsland)
                        {
                            XAtlasPack_TransferUVs_ByFaces(offsetU, offsetV, (UVIsland)oo, precomputedGeomPoints, newUV_Positions, precomputedFaces0, precomputedFaces1,
                                ht_G_V_Precomputed_UVVertexVectors, ht_G_V_Precomputed_UVVertexs,  preComputed_FacePoints, preComputed_FaceRadii, processed);
                        }
                        // Called once, after every island has had its transfer run.
                        uvUnwrapForm.UpdateMeshUVMappings();
                    }
                }


            }
            catch (Exception ex)
            {
                // Any failure above is shown only in debug mode. Otherwise it is swallowed, and
                // the cleanup below still runs because the catch takes every Exception.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }

            {
                // Deletes both temporary OBJ files if they exist, whether or not packing
                // succeeded.
                FileInfo fio = new FileInfo(XAtlasSourceFilePath);
                if (fio.Exists)
                {
                    fio.Delete();
                }

                fio = new FileInfo(XAtlasOutputFilePath);
                if (fio.Exists)
                {
                    fio.Delete();
                }

                // Marks the form for a flip-state update and redraws it so the new layout shows.
                if (uvUnwrapForm != null)
                {
                    uvUnwrapForm.FlipStateUpdateNeeded = true;
                    uvUnwrapForm.FullRender();
                }
                // Puts back the cursor saved before the wait cursor was set.
                uvUnwrapForm.Cursor = oldCursor;
            }          
        }
    }
}
