/*
 * Unfolds the islands that Unfold collects into peltUnfoldGroups, using either each group's own
 * UnfoldLSCM or a round trip through two text files at XAtlasSourceFilePath and
 * XAtlasOutputFilePath. XAtalsUnfold drives the run. It asks before large jobs, backs up each
 * island's vagu/vagv, processes islands one by one, and restores the backup for any island that
 * throws. It then resizes the islands that worked and settles the undo manager's temporary record.
 * In the file path, the island is written as OBJ-style v/vt/f lines and XAtlasUnfold_GenerateUVs
 * runs next. XAtlasUnfold_TransferUVs_ByFaces then reads the output back, matches output vertices
 * and triangles to the mesh by world position, and rewrites each vertex's attaching groups with
 * the new UVs. Polygon.generalFlag serves as a scratch mark in several passes, so its value before
 * a pass is overwritten.
 */
using System;
using System.Collections;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        /// <summary>
        /// isLSCMStyle selects ufg.UnfoldLSCM followed by Orient and texel-density equalization;
        /// false selects the write, generate and transfer sequence. Temporary files, the two mode
        /// flags and the cursor are reset at the end whether or not any island was unfolded.
        /// </summary>
        void XAtalsUnfold(bool isLSCMStyle)
        {
            // Kept so the last line can put the cursor back after the wait cursor set below.
            System.Windows.Forms.Cursor originalCursor = uvUnwrapForm.Cursor;
            uvUnwrapForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            // The Media folder under the application data path is created if absent before any
            // file work starts.
            if (!System.IO.Directory.Exists(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media"))
            {
                System.IO.Directory.CreateDirectory(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media");
            }

            // Both flags stay true for the whole run, including the confirmation dialog and every
            // island, and are cleared together near the end.
            IsInDirectDrawMode = true;
            isInQuickUnwrapMode = true;

            // Passed as Unfold's second argument; it is fixed to true on this path.
            bool setXYZByCam = true;

            // Passed as Unfold's third argument; it is also fixed to true here.
            bool useGroupLevel = true;

            // Unfold fills peltUnfoldGroups. Every later step reads that list, and the temporary
            // undo record is later either recovered or confirmed.
            this.Unfold(false, setXYZByCam, useGroupLevel, false, false);

            // With no groups, the code skips straight to the cleanup, which still deletes the
            // temporary files and refreshes the form.
            if (this.peltUnfoldGroups != null && this.peltUnfoldGroups.Count > 0)
            {
                // Total faces over all islands, checked against the warning limit. For example,
                // islands of 10, 20 and 5 faces give 35.
                int faceCount = 0;
                foreach (UnfoldGroup ufg in this.peltUnfoldGroups)
                {
                    faceCount += ufg.faceInfos.Count;
                }

                bool isCancelled = false;
                // Either limit being exceeded triggers the prompt; a count exactly equal to a
                // limit does not.
                if (this.peltUnfoldGroups.Count > MaxUnfoldGroupsWarningNumber ||
                    faceCount > MaxUnfoldFacesWarningNumber)
                {
                    // Any answer other than Yes rolls back to the temporary undo record, refreshes
                    // through OnUndoRedo, and skips the whole unfold.
                    if (System.Windows.Forms.DialogResult.Yes != this.graphicWindow.myMessageBox.Show("The number of islands to be unfolded is " + this.peltUnfoldGroups.Count.ToString() + "\rThe number of faces involve in the unfold operation is " + faceCount.ToString() + "\r\rDo you want to continue?", "",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        this.OnUndoRedo();
                        isCancelled = true;
                    }
                }

                if (!isCancelled)
                {
                    // This outer try catches failures outside the per-island try, such as in the
                    // backup or the post-processing. It rolls back everything.
                    try
                    {
                        // back up the current vertices' uv info
                        // so we can recover from a xatlas unfold failure
                        Vector2[][] uvs_backup = new Vector2[this.peltUnfoldGroups.Count][];
                        // The backup is indexed by group and then by position in vertexInfos. The
                        // restore in the catch uses the same positions, so vertexInfos must keep
                        // its order in between.
                        for (int ug = 0; ug < this.peltUnfoldGroups.Count; ug++)
                        {
                            UnfoldGroup ufg = (UnfoldGroup)this.peltUnfoldGroups[ug];
                            uvs_backup[ug] = new Vector2[ufg.vertexInfos.Count];
                            for (int i = 0; i < ufg.vertexInfos.Count; i++)
                            {
                                VertexInfo vi = (VertexInfo)ufg.vertexInfos[i];
                                // Only vagu and vagv are saved. They are also the only fields put
                                // back when an island fails.
                                uvs_backup[ug][i] = new Vector2(vi.vagu, vi.vagv);
                            }
                        }

                        // successNumberOfUnfolds decides at the end whether the temporary undo
                        // record is confirmed or recovered.
                        int successNumberOfUnfolds = 0;
                        int failedNumberOfUnfolds = 0;

                        // Only islands that finished without an exception go into this list.
                        // Orient, resizing and texel-density scaling are applied to these alone.
                        ArrayList ufg_Successful = new ArrayList();

                        // Each island is tried separately, so one failure restores that island's
                        // UVs and the loop continues with the next.
                        for (int ug = 0; ug < this.peltUnfoldGroups.Count; ug++)
                        {
                            // We cannot count on a cancellation because the unfold is already executed
                            // we need to stash the previous uvs and restore them if there is a problem

                            UnfoldGroup ufg = (UnfoldGroup)this.peltUnfoldGroups[ug];
                            // This backup serves twice: as the source of the vt lines written
                            // below and as the restore values if the island fails.
                            Vector2[] backuors = uvs_backup[ug];

                            try
                            {
                                // The LSCM route works in memory on the group itself and needs no
                                // files.
                                if (isLSCMStyle)
                                {
                                    // Lets test the LSCM routine
                                    ufg.UnfoldLSCM();
                                }
                                else
                                {
                                    // Faces are built here because the f-line loop reads
                                    // ar_PolygonFaceInfos. They are removed again right after the
                                    // file is written.
                                    Util.BuildFaces(ufg.component, true);

                                    foreach (VertexInfo vi in ufg.vertexInfos)
                                    {
                                        // ResetVag runs before writing, so the original UVs
                                        // survive only in backuors. This is why the vt lines below
                                        // read backuors[i] and not the vertex fields.
                                        vi.ResetVag();
                                    }

                                    // The file is opened with append set to false, so each island
                                    // overwrites the previous island's source file.
                                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(XAtlasSourceFilePath, false, Encoding.Default))
                                    {
                                        // vertexFinder is the zero-based position of each written
                                        // v line. The f lines add one because OBJ indices start at
                                        // 1.
                                        int vertexFinder = 0;
                                        Hashtable ht_vertex2Index = new Hashtable();

                                        Vector3 commonScenterCoord = Vector3.Zero;
                                        ArrayList allVerteciesOn2DPlane = new ArrayList();

                                        for (int i = 0; i < ufg.vertexInfos.Count; i++)
                                        {
                                            VertexInfo vi = (VertexInfo)ufg.vertexInfos[i];
                                            // Hole-fill vertices are not written and get no index.
                                            // The face loop below therefore relies on every face
                                            // vertex being a non-hole-fill vertex present in
                                            // ht_vertex2Index.
                                            if (!vi.isHoleFillVertex)
                                            {
                                                // The position is taken from the geometry array and
                                                // moved into world space with the frame's combined
                                                // matrix.
                                                Vector3 v = vi.vertex.component.ar_VertexGeometryInfos[vi.vertex.vertexIndexInArray].vPos_XXX;
                                                v = Vector3.TransformCoordinate(v, vi.vertex.component.frame.CombinedTransformationMatrix);
                                                // Z is negated on writing. The reader negates the
                                                // output positions again, so they compare directly
                                                // with VertexInfo.worldPos.
                                                v.Z = -v.Z;

                                                commonScenterCoord += v;
                                                allVerteciesOn2DPlane.Add(v);

                                                // GetTrimedFloatString formats each coordinate of
                                                // the v line.
                                                sw.WriteLine("v " + GetTrimedFloatString(v.X) + " " + GetTrimedFloatString(v.Y) + " " + GetTrimedFloatString(v.Z));
                                                // V is written as 1 - v, and the reader flips it
                                                // back the same way. For example, a stored v of 0.25
                                                // is written as 0.75.
                                                sw.WriteLine("vt " + GetTrimedFloatString(backuors[i].X) + " " + GetTrimedFloatString(1f - backuors[i].Y));
                                                // The table is keyed by the Vertex object. If two
                                                // VertexInfos share one vertex, both write v lines,
                                                // but the table keeps the later index.
                                                ht_vertex2Index[vi.vertex] = vertexFinder;
                                                vertexFinder += 1;
                                            }
                                        }

                                        commonScenterCoord = commonScenterCoord / (float)ht_vertex2Index.Count;

                                        float maxRadius = 0;
                                        foreach (Vector3 v in allVerteciesOn2DPlane)
                                        {
                                            float radius = (v - commonScenterCoord).Length();
                                            if (maxRadius < radius)
                                            {
                                                maxRadius = radius;
                                            }
                                        }

                                        // Each polygon of the island contributes one f line per
                                        // face in its face list.
                                        foreach (Polygon poly in ufg.polys)
                                        {
                                            foreach (Face face in ufg.component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces)
                                            {
                                                string _f = "f";

                                                // We reverve the face order after the first vertex

                                                BaseVertex[] bvs0 = face.vertices;

                                                // The copy keeps the first vertex and reverses the
                                                // rest. For example, [a, b, c, d] becomes [a, d, c,
                                                // b], which reverses the winding without changing
                                                // the starting vertex.
                                                BaseVertex[] bvs;
                                                bvs = new BaseVertex[bvs0.Length];
                                                bvs[0] = bvs0[0];
                                                for (int zz = 0; zz < bvs0.Length - 1; zz++)
                                                {
                                                    bvs[zz + 1] = bvs0[bvs0.Length - 1 - zz];
                                                }

                                                foreach (Vertex vertex in bvs)
                                                {
                                                    // The same index is used for position and UV because
                                                    // v and vt lines were written in pairs. Index 0
                                                    // therefore appears as 1/1/1.
                                                    int _vIndex = (int)ht_vertex2Index[vertex] + 1;
                                                   _f = _f + " " + _vIndex.ToString() + "/" + _vIndex.ToString() + "/" + _vIndex.ToString();
                                                }
                                                // One line per face, such as "f 1/1/1 3/3/3 2/2/2"
                                                // for a triangle.
                                                sw.WriteLine(_f);
                                            }
                                        }

                                        sw.Close();
                                        sw.Dispose();
                                    }

                                    // Face info is dropped once the file is written. The transfer
                                    // step builds faces again for its own matching.
                                    Util.RemoveFaceInfoData(ufg.component);

                                    // The transfer that follows reads XAtlasOutputFilePath, so
                                    // this step has to leave its result in that file.
                                    XAtlasUnfold_GenerateUVs(ufg);

                                    // If the output cannot be read as exactly one object, the
                                    // transfer changes nothing. The island still counts as a
                                    // success, with UVs left at their ResetVag values.
                                    XAtlasUnfold_TransferUVs_ByFaces(ufg);
                                }
                                // Reached only when no exception was thrown in either branch.
                                ufg_Successful.Add(ufg);
                                successNumberOfUnfolds++;
                            }
                            catch (Exception e)
                            {
                                // restore the uvs since the unfold failed
                                failedNumberOfUnfolds++;
                                // After a failure, vagu and vagv are put back from the backup by
                                // position. Attaching group data the transfer may already have
                                // written is not touched here.
                                for (int i = 0; i < ufg.vertexInfos.Count; i++)
                                {
                                    VertexInfo vi = (VertexInfo)ufg.vertexInfos[i];
                                    vi.vagu = backuors[i].X;
                                    vi.vagv = backuors[i].Y;
                                }
                            }
                        }

                        // Post-processing runs only over islands that succeeded, so failed islands
                        // keep their restored UVs at their old size and place.
                        if (ufg_Successful.Count > 0)
                        {
                            // We just finished an XAtlas unfold
                            // with Vanilla Unfold3D we complete this in the routine, but XAtlas we need to
                            // scale each UnfoldGroup's uvs


                            // This intemidiate step will orient outter loop clockwise and the inner loop counter clockwise
                            if (isLSCMStyle)
                            {
                                foreach (UnfoldGroup ufg in ufg_Successful)
                                {
                                    // Orient runs only for LSCM results and must come before the
                                    // resize and texel-density steps that follow.
                                    ufg.Orient();
                                }
                            }

                            // Each island gets the total count and its own index. The final false
                            // is fixed on this path.
                            for (int i = 0; i < ufg_Successful.Count; i++)
                            {
                                ((UnfoldGroup)ufg_Successful[i]).ResetUVSizeAfterUnfold(ufg_Successful.Count, i, false);
                            }


                            // We will want to make it so all the island share the same texel density in the LSCM case
                            if (isLSCMStyle)
                            {
                                // The densities are stored so the second loop can divide by each
                                // island's own value without recomputing it.
                                float[] tds = new float[ufg_Successful.Count];
                                // The smallest density becomes the target. Every island is scaled
                                // toward it, so no island grows.
                                float minTexelDenstity = float.MaxValue;
                                for (int i = 0; i < ufg_Successful.Count; i++)
                                {
                                    UnfoldGroup ufg = (UnfoldGroup)ufg_Successful[i];
                                    tds[i] = ufg.ComputeTexelDensity();
                                    if (tds[i] < minTexelDenstity)
                                    {
                                        minTexelDenstity = tds[i];
                                    }
                                }

                                // rescale to have same texel density, and re-centered each unfold island
                                for (int i = 0; i < ufg_Successful.Count; i++)
                                {
                                    UnfoldGroup ufg = (UnfoldGroup)ufg_Successful[i];
                                    // The factor is the target over this island's density. With
                                    // densities 2 and 4, the island at 4 gets f = 0.5 and the
                                    // island at 2 gets f = 1.
                                    float f = minTexelDenstity / tds[i];
                                    // The guard skips islands whose factor is NaN, infinite, or
                                    // outside the range from 1e-6 to 1e6. Those islands keep their
                                    // size.
                                    if (!float.IsNaN(f) && !float.IsInfinity(f) &&
                                        f > 0.000001 && f < 1000000)
                                    {
                                        // The start values let the first vertex set both bounds.
                                        // An island with no vertex infos would leave them
                                        // unchanged, but no vertices would be moved in that case
                                        // anyway.
                                        float minU = float.MaxValue;
                                        float maxU = float.MinValue;

                                        float minV = float.MaxValue;
                                        float maxV = float.MinValue;
                                        foreach (VertexInfo vi in ufg.vertexInfos)
                                        {
                                            if (minU > vi.vagu)
                                            {
                                                minU = vi.vagu;
                                            }
                                            if (maxU < vi.vagu)
                                            {
                                                maxU = vi.vagu;
                                            }

                                            if (minV > vi.vagv)
                                            {
                                                minV = vi.vagv;
                                            }
                                            if (maxV < vi.vagv)
                                            {
                                                maxV = vi.vagv;
                                            }
                                        }

                                        // The pivot is the middle of the island's UV bounding box,
                                        // so scaling shrinks the island in place. For example, u
                                        // from 0.2 to 0.6 gives a pivot of 0.4, and with f = 0.5
                                        // the value 0.6 moves to 0.5.
                                        Vector2 uvOriginal = new Vector2(minU + (maxU - minU) * 0.5f, minV + (maxV - minV) * 0.5f);
                                        foreach (VertexInfo vi in ufg.vertexInfos)
                                        {
                                            // Each UV moves toward the pivot by factor f. A vertex
                                            // at the pivot stays where it is.
                                            vi.vagu = uvOriginal.X + f * (vi.vagu - uvOriginal.X);
                                            vi.vagv = uvOriginal.Y + f * (vi.vagv - uvOriginal.Y);
                                        }
                                    }
                                }
                            }



                            // Several islands can belong to one component. Collecting distinct
                            // components makes each mesh rebuild run once.
                            ArrayList components_Unfolded = new ArrayList();
                            for (int i = 0; i < ufg_Successful.Count; i++)
                            {
                                UnfoldGroup ufg = (UnfoldGroup)ufg_Successful[i];
                                if (!components_Unfolded.Contains(ufg.component))
                                {
                                    components_Unfolded.Add(ufg.component);
                                }
                            }

                            foreach (Component cpmt in components_Unfolded)
                            {
                                // Normals are read before UpdateMesh and reapplied after it, so
                                // the rebuild leaves the component with the normals it had before.
                                ArrayList normals = cpmt.RetrieveNormals();
                                cpmt.UpdateMesh();
                                cpmt.ApplyNormals(normals);
                            }
                        }


                        // Failures are reported after all islands are processed, with one message
                        // for a single failure and a counted message for several.
                        if (failedNumberOfUnfolds > 0)
                        {
                            if (failedNumberOfUnfolds == 1)
                            {
                                this.graphicWindow.myMessageBox.Show("1 island unfold failed. The mesh may have vertices occupying the same space or faces with zero area. Use 'Select Same Space Vertices' and 'Select Polygons With Overlap Faces'  tools to check out.", "",
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                this.graphicWindow.myMessageBox.Show(failedNumberOfUnfolds.ToString() + " islands unfold failed. The mesh may have vertices occupying the same space or faces with zero area. Use 'Select Same Space Vertices' and 'Select Polygons With Overlap Faces'  tools to check out.", "",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }

                        // If no island succeeded, the run rolls back to the temporary undo record.
                        // If at least one did, the record is confirmed, even when other islands
                        // failed.
                        if (successNumberOfUnfolds == 0)
                        {
                            modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                            this.OnUndoRedo();
                        }
                        else
                        {
                            // we have good news, lets try and confirm the temperary key in case there was a system failure
                            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                        }
                    }
                    catch (Exception e)
                    {
                        // Recovery happens only when a temporary record exists, since the
                        // exception may have come after it was confirmed.
                        if (modelDesigner.undoRedoManager.HasTemperaryRecord)
                        {
                            modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                            this.OnUndoRedo();
                        }

                        // In debug mode the full exception text is shown before the user-facing
                        // message.
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            System.Windows.Forms.MessageBox.Show(e.ToString());
                        }
                        this.graphicWindow.myMessageBox.Show("Unfold failed. The mesh may have vertices occupying the same space or faces with zero area. Use 'Select Same Space Vertices' and 'Select Polygons With Overlap Faces'  tools to check out.", "",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                // The groups are cleared and released, so the next run starts from a fresh Unfold.
                if (this.peltUnfoldGroups != null)
                {
                    this.peltUnfoldGroups.Clear();
                    this.peltUnfoldGroups = null;
                }

                // The first refresh runs only when groups existed. drawUVInWait is set only on
                // this path.
                if (this.uvUnwrapForm != null)
                {
                    this.uvUnwrapForm.RefreshContents();
                    this.uvUnwrapForm.FlipStateUpdateNeeded = true;
                    this.uvUnwrapForm.FullRender();
                    drawUVInWait = true;
                }
            }

            // These resets and file deletions run on every path that reaches here, including
            // cancel and no groups.
            IsInDirectDrawMode = false;
            isInQuickUnwrapMode = false;
            // Both temporary files are deleted if present, so a stale output file is not read on a
            // later run.
            System.IO.FileInfo tempFile = new System.IO.FileInfo(XAtlasSourceFilePath);
            if (tempFile.Exists)
            {
                tempFile.Delete();
            }
            tempFile = new System.IO.FileInfo(XAtlasOutputFilePath);
            if (tempFile.Exists)
            {
                tempFile.Delete();
            }

            // A second refresh runs after the flags are cleared, so the form redraws with
            // IsInDirectDrawMode and isInQuickUnwrapMode off.
            if (this.uvUnwrapForm != null)
            {
                this.uvUnwrapForm.RefreshContents();
                this.uvUnwrapForm.FlipStateUpdateNeeded = true;
                this.uvUnwrapForm.FullRender();
            }

            // The cursor saved at the start is restored last.
            uvUnwrapForm.Cursor = originalCursor;
        }

        /// <summary>
        /// Reads the unfolded result back from XAtlasOutputFilePath and writes the new UVs into the
        /// attaching groups of ufg.component. Nothing is written unless every polygon of the island
        /// is matched by an output triangle.
        /// </summary>
        void XAtlasUnfold_TransferUVs_ByFaces(UnfoldGroup ufg)
        {
            ArrayList vPosArr;
            ArrayList vUVArr;
            ArrayList vTriPositionIndicies;
            ArrayList vTriUVIndicies;
            ArrayList vBinormals;
            ArrayList vHoleFills;
            ArrayList vtanX;
            ArrayList vColors;
            ArrayList vtanY;
            ArrayList vOrientations;
            ArrayList vWeightsarrs;
            ArrayList vBoneIndexarrs;
            ArrayList vMaterials;
            ArrayList animations;
            ArrayList variables;

            vPosArr = new ArrayList();
            vUVArr = new ArrayList();
            vTriPositionIndicies = new ArrayList();
            vTriUVIndicies = new ArrayList();
            vBinormals = new ArrayList();
            vHoleFills = new ArrayList();
            vtanX = new ArrayList();
            vColors = new ArrayList();
            vtanY = new ArrayList();
            vOrientations = new ArrayList();
            vWeightsarrs = new ArrayList();
            vBoneIndexarrs = new ArrayList();
            vMaterials = new ArrayList();
            animations = new ArrayList();
            variables = new ArrayList();

            bool isTri;
            bool isToShare;
            string texFolder = null;
            SkinMaterial mat = null;
            // The reader fills all of these lists through out parameters, replacing the lists
            // created above. Only the positions, UVs and triangle indices are used afterward.
            if (ModelDesigner.ModelFormatConverterTopLayer.ReadOBJ_Static(false,
                this.graphicWindow, XAtlasOutputFilePath, texFolder, out isToShare, mat, out vBinormals, out vtanX, out vPosArr, out vTriUVIndicies, out vUVArr, out vHoleFills,
                out vTriPositionIndicies, out vColors, out vtanY, out vOrientations, out vWeightsarrs, out vBoneIndexarrs,
                out vMaterials, out animations, out variables, out isTri))
            {
                // Exactly one object is accepted. Any other count leaves the mesh untouched, and
                // so does a false return from the reader.
                if (vPosArr.Count == 1)
                {
                    // Clear the attaching data, we'll recover and save soon enough
                    // not point in making things any more complicated
                    Util.RemoveFaceInfoData(ufg.component);
                    // Faces are rebuilt, and faceInfos is refilled from them. Matching then runs
                    // against the component's current faces, not whatever faceInfos held before.
                    Util.BuildFaces(ufg.component, true);

                    ufg.faceInfos.Clear();
                    foreach (Polygon poly in ufg.polys)
                    {
                        foreach (Face face in ufg.component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces)
                        {
                            ufg.faceInfos.Add(new FaceInfo(face));
                        }
                    }

                    // The UVs arrive as Vector3. Their Y is flipped back with 1 - y, undoing the
                    // flip applied when the vt lines were written.
                    Vector3[] poss = (Vector3[])vUVArr[0];

                    for (int j = 0; j < poss.Length; j++)
                    {
                        poss[j].Y = 1f - poss[j].Y;
                    }



                    // Position and triangle arrays from the same first object. Triangle entries
                    // index into both poss2 and poss.
                    Vector3[] poss2 = (Vector3[])vPosArr[0];
                    ModelDesigner.ModelFormatConverterTopLayer.FaceInts[] tris = (ModelDesigner.ModelFormatConverterTopLayer.FaceInts[])vTriPositionIndicies[0];

                    // Negating Z undoes the negation applied on writing, so poss2 is in the same
                    // world space as worldPos.
                    for (int j = 0; j < poss2.Length; j++)
                    {
                        poss2[j].Z = -poss2[j].Z;
                    }

                    foreach (VertexInfo vi in ufg.vertexInfos)
                    {
                        if (!vi.isHoleFillVertex)
                        {
                            // worldPos is refreshed here because the nearest-vertex search below
                            // reads it, and hole-fill vertices are skipped.
                            vi.worldPos = Vector3.TransformCoordinate(
                                vi.vertex.component.ar_VertexGeometryInfos[vi.vertex.vertexIndexInArray].vPos_XXX,
                                vi.vertex.component.frame.CombinedTransformationMatrix);
                        }
                    }

                    // Each face gets a world-space center and the largest distance from that
                    // center to its first three vertices. For example, (0,0,0), (3,0,0) and
                    // (0,3,0) give a center of (1,1,0) and a radius of about 2.236.
                    Hashtable faceVertexCenter = new Hashtable();
                    Hashtable faceVertexMaxRadius = new Hashtable();
                    foreach (FaceInfo fi in ufg.faceInfos)
                    {
                        Vector3 center = Vector3.Zero;
                        float maxRadius = 0;
                        // Faces without a face or polygon keep a zero center and zero radius. The
                        // search below skips them anyway.
                        if (fi.face != null && fi.face.poly != null)
                        {
                            // Only the first three vertices are used, so every face is treated as
                            // a triangle here.
                            BaseVertex[] vs = new BaseVertex[3];
                            for (int i = 0; i < 3; i++)
                            {
                                vs[i] = fi.face.vertices[i];
                            }

                            foreach (Vertex vertex in vs)
                            {
                                center += Vector3.TransformCoordinate(
                                    vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX,
                                    vertex.component.frame.CombinedTransformationMatrix);
                            }

                            center = center / (float)vs.Length;

                            foreach (Vertex vertex in vs)
                            {
                                float radius =
                                    (Vector3.TransformCoordinate(
                                    vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX,
                                    vertex.component.frame.CombinedTransformationMatrix) - center).Length();
                                if (radius > maxRadius)
                                {
                                    maxRadius = radius;
                                }
                            }
                        }
                        faceVertexCenter[fi] = center;
                        faceVertexMaxRadius[fi] = maxRadius;
                    }

                    // map each XAtlas vertex to the closest original vertex
                    Hashtable nearest_Index_VertexInfo = new Hashtable();
                    Hashtable return_Back_XAtlas_Index_UnfoldVertex = new Hashtable();
                    // Every output vertex is matched to the nearest non-hole-fill vertex by a full
                    // scan, costing output vertices times vertex infos. Seam vertices duplicated
                    // in the output all map to the same original vertex.
                    for (int j = 0; j < poss2.Length; j++)
                    {
                        float shortestDis = float.MaxValue;
                        VertexInfo closestVertexInfo = null;
                        foreach (VertexInfo vi in ufg.vertexInfos)
                        {
                            if (!vi.isHoleFillVertex)
                            {
                                float disToVertexInfo = (vi.worldPos - poss2[j]).Length();
                                if (disToVertexInfo < shortestDis)
                                {
                                    shortestDis = disToVertexInfo;
                                    closestVertexInfo = vi;
                                }
                            }
                        }
                        // The match is null only when the island has no non-hole-fill vertex. Such
                        // an output index gets no entry in either table.
                        if (closestVertexInfo != null)
                        {
                            return_Back_XAtlas_Index_UnfoldVertex[j] = closestVertexInfo.vertex;
                            if (nearest_Index_VertexInfo[closestVertexInfo.vertex] == null)
                            {
                                nearest_Index_VertexInfo[closestVertexInfo.vertex] = new ArrayList();
                            }
                            ((ArrayList)nearest_Index_VertexInfo[closestVertexInfo.vertex]).Add(j);
                        }
                    }

                    // second map vertices to vertexinfo
                    Hashtable nearestVertex_VertexInfos = new Hashtable();
                    // Groups the island's vertex infos by their Vertex, so the count of distinct
                    // vertices can be compared with the output mapping.
                    foreach (VertexInfo vi in ufg.vertexInfos)
                    {
                        if (vi.isHoleFillVertex)
                        {
                            continue;
                        }
                        if (nearestVertex_VertexInfos[vi.vertex] == null)
                        {
                            nearestVertex_VertexInfos[vi.vertex] = new ArrayList();
                        }
                        ((ArrayList)nearestVertex_VertexInfos[vi.vertex]).Add(vi);
                    }

                    // Continues only when the output reached as many distinct vertices as the
                    // island has. If some vertex was nearest to no output vertex, the counts
                    // differ and nothing is written.
                    if (nearestVertex_VertexInfos.Count == nearest_Index_VertexInfo.Count)
                    {
                        // match faces

                        Hashtable matchedFaceWithTriIndex = new Hashtable();

                        // A true entry marks a face as already matched or as unusable. Each face
                        // is matched to at most one output triangle.
                        bool[] canStopSearch = new bool[ufg.faceInfos.Count];
                        for (int i = 0; i < canStopSearch.Length; i++)
                        {
                            if (((FaceInfo)ufg.faceInfos[i]).face == null ||
                                ((FaceInfo)ufg.faceInfos[i]).face.poly == null)
                            {
                                canStopSearch[i] = true;
                            }
                        }

                        // map each XAtlas vertex index to the triangles using it
                        ArrayList[] alTriVertexIndex = new ArrayList[poss2.Length];
                        // alTriVertexIndex[j] lists every output triangle that uses output vertex
                        // j.
                        for (int j = 0; j < alTriVertexIndex.Length; j++)
                        {
                            alTriVertexIndex[j] = new ArrayList();
                        }
                        for (int j = 0; j < tris.Length; j++)
                        {
                            int[] vIndices = ModelDesigner.ModelFormatConverterTopLayer.FaceInts.GetPoints(ref tris[j]);
                            foreach (int v in vIndices)
                            {
                                alTriVertexIndex[v].Add(j);
                            }

                            // Center and largest radius of the output triangle, computed the same
                            // way as for the mesh faces so the two can be compared.
                            Vector3 center3d = Vector3.Zero;
                            foreach (int v in vIndices)
                            {
                                Vector3 pc = poss2[v];
                                center3d += pc;
                            }
                            center3d = center3d / (float)vIndices.Length;

                            float radius3d = 0;
                            foreach (int v in vIndices)
                            {
                                Vector3 pc = poss2[v];
                                float r = (pc - center3d).Length();
                                if (r > radius3d)
                                {
                                    radius3d = r;
                                }
                            }

                            // find corresponding face

                            for (int m = 0; m < ufg.faceInfos.Count; m++)
                            {
                                // Faces are tried in order, and the first face that passes every
                                // test is taken for this triangle.
                                if (!canStopSearch[m])
                                {
                                    FaceInfo fitmp = (FaceInfo)ufg.faceInfos[m];
                                    // Only three-index triangles can match. Faces with no face or
                                    // polygon are excluded again here.
                                    if (vIndices.Length == 3 && fitmp.face != null && fitmp.face.poly != null)
                                    {
                                        float radiusFaceVertice = (float)faceVertexMaxRadius[fitmp];

                                        // The radius must be within 10% of the face's radius. For
                                        // example, a face radius of 2.0 accepts triangle radii
                                        // between 1.8 and 2.2, both ends excluded.
                                        if (radius3d > 0.9f * radiusFaceVertice &&
                                            radius3d < 1.1f * radiusFaceVertice)
                                        {

                                            Vector3 diff = (Vector3)faceVertexCenter[fitmp] - center3d;
                                            // The centers must lie within radius3d of each other
                                            // on each axis, not by straight-line distance.
                                            if (Math.Abs(diff.X) < radius3d && Math.Abs(diff.Y) < radius3d && Math.Abs(diff.Z) < radius3d)
                                            {
                                                // this help eliminate invisible faces that overlay with polys
                                                BaseVertex[] vertices = new BaseVertex[3];
                                                for (int k = 0; k < 3; k++)
                                                {
                                                    vertices[k] = fitmp.face.vertices[k];
                                                }
                                                
                                                bool isInterested = true;
                                                foreach (int i in vIndices)
                                                {
                                                    // Every output vertex of the triangle must map to
                                                    // one of the face's vertices. This rejects
                                                    // overlapping faces with similar size and position
                                                    // that belong to other vertices.
                                                    if (!BaseVertex.Contains((BaseVertex)return_Back_XAtlas_Index_UnfoldVertex[i], vertices))
                                                    {
                                                        isInterested = false;
                                                        break;
                                                    }
                                                }

                                                if (isInterested)
                                                {
                                                    // The triangle is recorded against this face, and
                                                    // the face is retired from further searches.
                                                    matchedFaceWithTriIndex[j] = fitmp;
                                                    canStopSearch[m] = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // collect the polygons of the matched triangles around each XAtlas vertex
                        Hashtable nearestVertex_AllPolys = new Hashtable();
                        ArrayList[] allMatchedFacesForVertex = new ArrayList[alTriVertexIndex.Length];
                        Hashtable faceInfo_Vertex = new Hashtable();
                        Hashtable poly_Vertex = new Hashtable();

                        // For each output vertex, the polygons of the triangles around it are
                        // collected without duplicates. These become the polygon set of that UV's
                        // new group.
                        for (int i = 0; i < alTriVertexIndex.Length; i++)
                        {
                            Vertex vertex = (Vertex)return_Back_XAtlas_Index_UnfoldVertex[i];
                            if (nearestVertex_AllPolys[vertex] == null)
                            {
                                nearestVertex_AllPolys[vertex] = new ArrayList();
                            }

                            allMatchedFacesForVertex[i] = new ArrayList();

                            foreach (int vertexIndexInUVIslands in alTriVertexIndex[i])
                            {
                                // Every triangle touching the vertex must have been matched. An
                                // unmatched one leaves fiHit null, the next line throws, and the
                                // caller counts the island as failed and restores its UVs.
                                FaceInfo fiHit = (FaceInfo)matchedFaceWithTriIndex[vertexIndexInUVIslands];
                                Polygon poly = fiHit.face.poly;
                                ((ArrayList)nearestVertex_AllPolys[vertex]).Add(poly);

                                if (!allMatchedFacesForVertex[i].Contains(poly))
                                {
                                    allMatchedFacesForVertex[i].Add(poly);
                                }

                                if (faceInfo_Vertex[fiHit] == null)
                                {
                                    faceInfo_Vertex[fiHit] = new ArrayList();
                                }
                                ((ArrayList)faceInfo_Vertex[fiHit]).Add(i);

                                if (poly_Vertex[poly] == null)
                                {
                                    poly_Vertex[poly] = new ArrayList();
                                }
                                ((ArrayList)poly_Vertex[poly]).Add(i);
                            }
                        }


                        // Marks all island polygons, then clears the mark on each polygon that
                        // received a matched triangle.
                        foreach (Polygon unshowing in ufg.polys)
                        {
                            unshowing.generalFlag = true;
                        }

                        foreach (int vertexIndexInUVIslands in matchedFaceWithTriIndex.Keys)
                        {
                            ((FaceInfo)matchedFaceWithTriIndex[vertexIndexInUVIslands]).face.poly.generalFlag = false;
                        }

                        // Any polygon still marked has no matching output triangle, and then no
                        // attaching group is rewritten for any vertex.
                        bool isVertexReallCovered = true;
                        foreach (Polygon unshowing in ufg.polys)
                        {
                            if (unshowing.generalFlag)
                            {
                                isVertexReallCovered = false;
                                break;
                            }
                        }

                        if (isVertexReallCovered)
                        {
                            // Each original vertex gets new attaching groups: one per output
                            // vertex mapped to it, plus its old groups for polygons outside the
                            // island.
                            foreach (Vertex v in nearest_Index_VertexInfo.Keys)
                            {
                                ArrayList uvIndices = (ArrayList)nearest_Index_VertexInfo[v];
                                ArrayList all_VertexInfo = (ArrayList)nearestVertex_VertexInfos[v];

                                ArrayList all_Polys_In_UVIslands = new ArrayList();
                                ArrayList all_uv_indices_inPolys = new ArrayList();
                                ArrayList polys_InAttachingGroupChanged = new ArrayList();

                                // Each output index mapped to this vertex adds one group, made of
                                // its UV and the polygons of its matched triangles. For example, a
                                // vertex on a seam split into two output vertices gets two groups.
                                foreach (int uvIndex in uvIndices)
                                {
                                    ArrayList allMatFaceForV = allMatchedFacesForVertex[uvIndex];

                                    foreach (Polygon poly in allMatFaceForV)
                                    {
                                        if (!all_Polys_In_UVIslands.Contains(poly))
                                        {
                                            all_Polys_In_UVIslands.Add(poly);
                                        }
                                    }

                                    // also here one uv can share more than 1 polygon
                                    all_uv_indices_inPolys.Add(allMatFaceForV);
                                    // The UV comes from poss, which was already flipped back, and
                                    // is paired by index with the polygon list added just above.
                                    polys_InAttachingGroupChanged.Add(new Vector2(poss[uvIndex].X, poss[uvIndex].Y));
                                }

                                // the vertex's current attaching groups
                                ArrayList allPolysOfVertex = BaseVertex.GetAllPolysFromSmoothGroups(v);
                                ArrayList oldGroupPolys = new ArrayList();
                                ArrayList oldGroupUVs = new ArrayList();
                                // The old groups are read in storage order: group 0 from
                                // attachingGroup0, and group k from attachingGroupsExtended[k -
                                // 1].
                                for (int k = 0; k < ufg.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups; k++)
                                {
                                    BasePolygon[] groupPolys;
                                    Vector2 groupUV;
                                    if (k == 0)
                                    {
                                        groupUV = new Vector2(ufg.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u,
                                            ufg.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.v);
                                        groupPolys = VertexAttachingGroup.GetPolyArray(ufg.component,
                                            ref ufg.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0);
                                    }
                                    else
                                    {
                                        groupUV = new Vector2(ufg.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[k - 1].u,
                                            ufg.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[k - 1].v);
                                        groupPolys = VertexAttachingGroup.GetPolyArray(ufg.component,
                                            ref ufg.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[k - 1]);
                                    }

                                    ArrayList polys = new ArrayList();
                                    foreach (Polygon poly in groupPolys)
                                    {
                                        polys.Add(poly);
                                    }
                                    oldGroupPolys.Add(polys);
                                    oldGroupUVs.Add(groupUV);
                                }

                                // After these two loops, only polygons around the vertex that are
                                // not in any new group remain marked.
                                foreach (Polygon poly in allPolysOfVertex)
                                {
                                    poly.generalFlag = true;
                                }

                                foreach (Polygon poly in all_Polys_In_UVIslands)
                                {
                                    poly.generalFlag = false;
                                }

                                // keep the old groups for the polygons not covered by the unfold
                                for (int k = 0; k < oldGroupPolys.Count; k++)
                                {
                                    ArrayList polysToAdd = new ArrayList();
                                    foreach (Polygon poly in (ArrayList)oldGroupPolys[k])
                                    {
                                        if (poly.generalFlag)
                                        {
                                            polysToAdd.Add(poly);
                                        }
                                    }

                                    if (polysToAdd.Count > 0)
                                    {
                                        all_uv_indices_inPolys.Add(polysToAdd);
                                        polys_InAttachingGroupChanged.Add(oldGroupUVs[k]);
                                    }
                                }

                                // Both lists are passed by reference and must stay paired by
                                // index, because the writes below take UV k and polygon list k
                                // together.
                                SortAttachingInfo(ref polys_InAttachingGroupChanged, ref all_uv_indices_inPolys);

                                Component component_AttachingGroupChanged = ufg.component;

                                // lets assign the new info
                                {
                                    // The group count is stored as a short and replaces the old
                                    // count. The old group 0 and the extended array are discarded
                                    // before the new ones are written.
                                    component_AttachingGroupChanged.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups = (short)polys_InAttachingGroupChanged.Count;
                                    component_AttachingGroupChanged.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0 = new VertexAttachingGroup();
                                    component_AttachingGroupChanged.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended = null;
                                    // The extended array holds every group after the first, so
                                    // three groups give an array of length 2. A single group
                                    // leaves it null.
                                    if (polys_InAttachingGroupChanged.Count > 1)
                                    {
                                        component_AttachingGroupChanged.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended =
                                            new VertexAttachingGroup[polys_InAttachingGroupChanged.Count - 1];
                                    }

                                    for (int k = 0; k < polys_InAttachingGroupChanged.Count; k++)
                                    {
                                        Vector2 uvVectFound = (Vector2)polys_InAttachingGroupChanged[k];
                                        ArrayList allPolysToBeUpdated = (ArrayList)all_uv_indices_inPolys[k];

                                        // The groups store polygon indices taken from
                                        // polyIndexInArray, not the polygon objects.
                                        int[] ciWs = new int[allPolysToBeUpdated.Count];
                                        for (int kk = 0; kk < allPolysToBeUpdated.Count; kk++)
                                        {
                                            ciWs[kk] = ((Polygon)allPolysToBeUpdated[kk]).polyIndexInArray;
                                        }

                                        if (k == 0)
                                        {
                                            component_AttachingGroupChanged.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u = uvVectFound.X;
                                            component_AttachingGroupChanged.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.v = uvVectFound.Y;
                                            component_AttachingGroupChanged.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.polysExtended = ciWs;
                                        }
                                        else
                                        {
                                            component_AttachingGroupChanged.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[k - 1].u = uvVectFound.X;
                                            component_AttachingGroupChanged.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[k - 1].v = uvVectFound.Y;
                                            component_AttachingGroupChanged.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[k - 1].polysExtended = ciWs;
                                        }
                                    }

                                    // Runs after all groups of this vertex are written, so it sees
                                    // the complete new set.
                                    LanlaNor.BaseVertex.AssignAttachingSmoothGroup(v);
                                }
                            }
                        }
                    }

                    // Face info built at the start of this method is removed again, as the writer
                    // also does after producing the source file.
                    Util.RemoveFaceInfoData(ufg.component);
                }
            }
        }
    }
}
