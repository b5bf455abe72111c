/*
 * Keeps a component's vertex normals, skin frames and custom normals in step with its Direct3D
 * mesh container. UpdateNormals recomputes normals either for the whole mesh, per vertex in one of
 * four edge styles, or for a checked subset that is split across the mesh update loaders.
 * GetVertexNormals flattens the smooth-group normals in vertex order and then smooth-group order.
 * RetrieveNormals and SetUpCustomNormals hand out lists in that order, and ApplyNormals reads them
 * back by the same running position, so both sides must see the same smooth-group counts. Render
 * vertices are filled in a second order, one entry per attaching smooth group, with the normal of
 * the smooth group that entry names.
 */
namespace LanlaNor
{
    public partial class BaseComponent
    {
        /// <summary>
        /// There are two paths. A null vertex list on a non-empty mesh recomputes every normal and
        /// can push each vertex's normal in the current edge style. Any other call checks the given
        /// vertices and polygons against their arrays, recomputes only that subset and hands it to
        /// the mesh update loaders. maintainVerticesUnchanged keeps the normal update limited to
        /// the caller's vertices even when a wider set is derived from the polygons.
        /// </summary>
        public void UpdateNormals(System.Collections.ArrayList affectedVertices, System.Collections.ArrayList affectedPolys, bool applyMeshNormals, bool maintainVerticesUnchanged, bool faceWeightedNormal)
        {
            bool renderInSharpEdges;
            // Only the first entry is inspected, so one vertex whose component has a subdivision
            // component turns off applying normals to the mesh for the whole list.
            if (affectedVertices != null && affectedVertices.Count > 0 && ((LanlaNor.BaseVertex)affectedVertices[0]).component.subdivisionComponent != null)
            {
                applyMeshNormals = false;
            }
            // A null list on a mesh with zero vertices does not take this branch: it falls to the
            // else branch, where the null list ends in the early return.
            if (affectedVertices == null && ar_Vertexs.Length != 0)
            {
                ComputeNormals(faceWeightedNormal);
                if (applyMeshNormals)
                {
                    // The flag is copied into a local before the loop, so the sequential loop and
                    // every parallel worker test the same value even if the field changes during
                    // the update.
                    renderInSharpEdges = renderInSharpEdgesUsed;
                    // Multithreading is turned off by a static switch on the graphic window class,
                    // and when it is set the vertices are processed in order on this thread.
                    if (LanlaNor.AbstractGraphicWindow.MultiThreadingDisabled || ar_Vertexs.Length < 1)
                    {
                        for (int i = 0; i < ar_Vertexs.Length; i++)
                        {
                            int dummy = 0;
                            // Soft edges take priority over sharp edges. The standard update runs
                            // only when both are off. With sharp edges on, the static polygon-base
                            // switch picks the polygon-based or the triangle-based hard-edge
                            // update. The ref argument is filled by the callee and discarded here.
                            if (!renderInSharpEdges && !characterHolder.renderInSoftEdges)
                            {
                                UpdateNormalStandard(i, ref dummy);
                            }
                            else if (characterHolder.renderInSoftEdges)
                            {
                                UpdateNormalSoftEdgeStyle(i, ref dummy);
                            }
                            else if (LanlaNor.BaseCharacterHolder.polygonBaseSharpEdgeRenderStyle)
                            {
                                UpdateNormalPolygonBaseHardEdgeStyle(i, ref dummy);
                            }
                            else
                            {
                                UpdateNormalTriangleBaseHardEdgeStyle(i, ref dummy);
                            }
                        }
                    }
                    else
                    {
                        // Partitioner.Create(0, n) splits the index range into contiguous [start,
                        // end) tuples. Each worker walks only its own tuple, so every vertex index
                        // from 0 to n-1 is updated exactly once. Example: 10 000 vertices might
                        // arrive as ranges such as [0,2500) and [2500,5000), each processed by one
                        // task.
                        System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, ar_Vertexs.Length), (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                int dummy = 0;
                                if (!renderInSharpEdges && !characterHolder.renderInSoftEdges)
                                {
                                    UpdateNormalStandard(i, ref dummy);
                                }
                                else if (characterHolder.renderInSoftEdges)
                                {
                                    UpdateNormalSoftEdgeStyle(i, ref dummy);
                                }
                                else if (LanlaNor.BaseCharacterHolder.polygonBaseSharpEdgeRenderStyle)
                                {
                                    UpdateNormalPolygonBaseHardEdgeStyle(i, ref dummy);
                                }
                                else
                                {
                                    UpdateNormalTriangleBaseHardEdgeStyle(i, ref dummy);
                                }
                            }
                        });
                    }
                }
            }
            else
            {
                // If the list has as many entries as the component has vertices, it is taken as is
                // without checking each entry. Otherwise a copy keeps only entries that are
                // non-null, have a component, and sit at their stated index in that component's
                // vertex array. Example: a list of three, one with index -1, leaves two. The check
                // uses the vertex's own component, not necessarily this one.
                System.Collections.ArrayList processedVertices = null;
                if (affectedVertices != null)
                {
                    if (affectedVertices.Count == ar_Vertexs.Length)
                    {
                        processedVertices = affectedVertices;
                    }
                    else
                    {
                        processedVertices = new System.Collections.ArrayList();
                        foreach (LanlaNor.BaseVertex vert in affectedVertices)
                        {
                            if (vert != null && vert.component != null && (vert.vertexIndexInArray) > (-1) && (vert.vertexIndexInArray) < (vert.component.ar_Vertexs.Length) && (object)vert.component.ar_Vertexs[vert.vertexIndexInArray] == (object)vert)
                            {
                                processedVertices.Add(vert);
                            }
                        }
                    }
                }
                // A null input stays null here, which leads to the early return after the loaders
                // are built.
                affectedVertices = processedVertices;
                System.Collections.ArrayList processedPolys = null;
                // Polygons are filtered the same way as vertices: a full-length list is trusted,
                // and a shorter one keeps only polygons found at their own index in their
                // component's polygon array.
                if (affectedPolys != null)
                {
                    if (affectedPolys.Count == ar_Polys.Length)
                    {
                        processedPolys = affectedPolys;
                    }
                    else
                    {
                        processedPolys = new System.Collections.ArrayList();
                        foreach (LanlaNor.BasePolygon poly in affectedPolys)
                        {
                            if (poly != null && poly.component != null && (poly.polyIndexInArray) > (-1) && (poly.polyIndexInArray) < (poly.component.ar_Polys.Length) && (object)poly.component.ar_Polys[poly.polyIndexInArray] == (object)poly)
                            {
                                processedPolys.Add(poly);
                            }
                        }
                    }
                }
                affectedPolys = processedPolys;
                // The loaders are built before the empty check, so this runs even when the call
                // then returns without updating anything.
                BuildMeshUpdateThreadLoaders();
                // Nothing to update once filtering has removed every vertex or no vertex list was
                // given.
                if (affectedVertices == null || (affectedVertices).Count == 0)
                {
                    return;
                }
                System.Collections.ArrayList normalAffectedVertices;
                // Without a polygon list, the helper derives both the polygons around the given
                // vertices and the vertex set whose normals they influence. With a polygon list,
                // the given vertices are used directly.
                if (affectedPolys == null)
                {
                    GetNormalUpdateAffectedPolygons(affectedVertices, out normalAffectedVertices, out affectedPolys);
                }
                else
                {
                    normalAffectedVertices = affectedVertices;
                }
                // This replaces only the vertex set. Any polygons derived above are kept, so
                // normals are recomputed from the wider polygon set but written only for the
                // caller's vertices.
                if (maintainVerticesUnchanged)
                {
                    normalAffectedVertices = affectedVertices;
                }
                ComputeNormals(normalAffectedVertices, affectedPolys, faceWeightedNormal);
                // applyMeshNormals may already have been forced to false at the top of the method,
                // and components with a subdivision component never take this branch.
                if (applyMeshNormals && subdivisionComponent == null)
                {
                    // An update that covers every vertex clears the modified flag. Example: 500 of
                    // 500 vertices clears it, while 499 of 500 leaves it as it was.
                    if ((normalAffectedVertices.Count) == (ar_Vertexs.Length))
                    {
                        normalsModified = false;
                    }
                    LanlaNor.MeshContainerDerived mesh = (LanlaNor.MeshContainerDerived)frame.MeshContainer;
                    int[] startPosArray;
                    int[] endPosArray;
                    // Splits the count of vertices to update into one start/end pair per loader,
                    // indexed the same way as meshUpdateLoaders.
                    My3DUtil.GetMultiThreadDistribution(normalAffectedVertices.Count, meshUpdateLoaders.Count, out startPosArray, out endPosArray);
                    // Each loader gets its slice, this component, the mesh container and the
                    // shared vertex list. Its done flag is reset before ExecuteMeshUpdateLoader
                    // runs them.
                    for (int i = 0; i < meshUpdateLoaders.Count; i++)
                    {
                        LanlaNor.BaseComponent.MeshUpdateLoader oneLoader = (LanlaNor.BaseComponent.MeshUpdateLoader)meshUpdateLoaders[i];
                        oneLoader.startPosition = startPosArray[i];
                        oneLoader.endPosition = endPosArray[i];
                        oneLoader.component = this;
                        oneLoader.mesh = mesh;
                        oneLoader.vertsToUpdateNormals = normalAffectedVertices;
                        oneLoader.done = false;
                    }
                    ExecuteMeshUpdateLoader();
                }
            }
        }

        public virtual void UpdaAutoCreaseInfos()
        {
        }

        /// <summary>
        /// Offset matrices are computed from the current skin frames relative to this component's
        /// frame. With no frames, offsets are cleared. An empty but non-null frame array also
        /// resets the frames to null, while a null array leaves frames alone.
        /// </summary>
        public void UpdateSkinFrameOffSetMatrices()
        {
            LanlaNor.FrameDerived[] frames = GetFrames();
            if (frames != null && frames.Length != 0)
            {
                SlimDX.Matrix[] offsetMatrices = LanlaNor.BaseCharacterHolder.ComputeOffsetMatrices(frames, frame);
                SetOffsetMatrices(offsetMatrices);
            }
            else
            {
                if (frames != null)
                {
                    SetFrames(null);
                }
                SetOffsetMatrices(null);
            }
        }

        /// <summary>
        /// Shrinks the skin frame list to the frames that some vertex blending index refers to,
        /// then rewrites every blending index to its position in the shorter list. Any exception
        /// resets frames and offsets to null, and the text is shown in a message box only when the
        /// static debugging switch is on.
        /// </summary>
        public void UpdateSkinFramesByVerticesForExport()
        {
            try
            {
                LanlaNor.FrameDerived[] frames = GetFrames();
                if (frames != null && frames.Length != 0)
                {
                    bool[] referencedFlags = new bool[frames.Length];
                    // The new array already holds false in every slot, so this loop only makes the
                    // starting state explicit.
                    for (int i = 0; i < referencedFlags.Length; i++)
                    {
                        referencedFlags[i] = false;
                    }
                    // This first pass marks which frames are referenced. When a vertex has an
                    // out-of-range index, its whole index array is set to null and the pass moves
                    // to the next vertex. Flags set by that vertex's earlier entries stay set.
                    // Example: indices {2, 7} with 5 frames set flag 2, then 7 nulls the array.
                    foreach (LanlaNor.BaseVertex vert in ar_Vertexs)
                    {
                        if ((vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices) != null)
                        {
                            foreach (int frameIndex in vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices)
                            {
                                if (frameIndex > (-1) && frameIndex < (referencedFlags.Length))
                                {
                                    referencedFlags[frameIndex] = true;
                                }
                                else
                                {
                                    vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices = null;
                                    break;
                                }
                            }
                        }
                    }
                    System.Collections.ArrayList referencedFrameArrayList = new System.Collections.ArrayList();
                    System.Collections.ArrayList referencedFrameIndiceArrayList = new System.Collections.ArrayList();
                    // This builds a map from each old frame index to its new compact position,
                    // with -1 for unreferenced frames. Example: flags {true, false, true} give the
                    // map {0, -1, 1} and the kept frames [frame0, frame2].
                    int[] indicesHolder = new int[referencedFlags.Length];
                    int hpos = 0;
                    for (int i = 0; i < referencedFlags.Length; i++)
                    {
                        if (referencedFlags[i])
                        {
                            referencedFrameArrayList.Add(frames[i]);
                            indicesHolder[i] = hpos;
                            referencedFrameIndiceArrayList.Add(i);
                            hpos++;
                        }
                        else
                        {
                            indicesHolder[i] = -1;
                        }
                    }
                    // This second pass rewrites indices in place. Arrays holding out-of-range
                    // values were nulled in the first pass, so every old index here is in bounds
                    // and was flagged, which maps it to a value of 0 or more.
                    foreach (LanlaNor.BaseVertex vert in ar_Vertexs)
                    {
                        if ((vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices) != null)
                        {
                            for (int i = 0; i < vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices.Length; i++)
                            {
                                int oldIndex = vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices[i];
                                vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices[i] = indicesHolder[oldIndex];
                            }
                        }
                    }
                    {
                        // Copies the kept frames from the untyped list into a typed array, in
                        // ascending order of their old index.
                        LanlaNor.FrameDerived[] refFrames = new LanlaNor.FrameDerived[referencedFrameArrayList.Count];
                        for (int i = 0; i < refFrames.Length; i++)
                        {
                            refFrames[i] = (LanlaNor.FrameDerived)referencedFrameArrayList[i];
                        }

                        {
                            // Each kept frame takes the offset matrix stored beside the same frame
                            // in the old list, compared as Direct3D frames. A kept frame with no
                            // match keeps a default-valued matrix. The new frames and offsets are
                            // stored only when the old frame list is non-null.
                            LanlaNor.FrameDerived[] oldFrames = GetFrames();
                            {
                                SlimDX.Matrix[] oldModelOffSetMatrices = GetOffsetMatrices();
                                {
                                    SlimDX.Matrix[] referecedModelOffsetMatraces = new SlimDX.Matrix[refFrames.Length];
                                    if (oldFrames != null)
                                    {
                                        for (int i = 0; i < refFrames.Length; i++)
                                        {
                                            for (int j = 0; j < oldFrames.Length; j++)
                                            {
                                                if ((SlimDX.Direct3D9.Frame)oldFrames[j] == (SlimDX.Direct3D9.Frame)refFrames[i])
                                                {
                                                    referecedModelOffsetMatraces[i] = oldModelOffSetMatrices[j];
                                                    break;
                                                }
                                            }
                                        }
                                        SetFrames(refFrames);
                                        SetOffsetMatrices(referecedModelOffsetMatraces);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A component with no frames, or an empty frame array, ends with both frames
                    // and offsets reset to null.
                    SetFrames(null);
                    SetOffsetMatrices(null);
                }
            }
            catch (System.Exception exp)
            {
                if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(exp.ToString());
                }
                SetFrames(null);
                SetOffsetMatrices(null);
            }
        }

        /// <summary>
        /// Returns the mesh container's offset matrices, or null when the frame has no mesh
        /// container.
        /// </summary>
        public SlimDX.Matrix[] GetOffsetMatrices()
        {
            if ((object)frame.MeshContainer != null)
            {
                return ((LanlaNor.MeshContainerDerived)frame.MeshContainer).GetOffsetMatrices();
            }
            return null;
        }

        public void SetOffsetMatrices(SlimDX.Matrix[] offsetMatrices)
        {
        }

        /// <summary>
        /// Returns null when either the frame or its mesh container is missing. Otherwise it reads
        /// the frames from the container.
        /// </summary>
        public LanlaNor.FrameDerived[] GetFrames()
        {
            if ((SlimDX.Direct3D9.Frame)frame != (SlimDX.Direct3D9.Frame)null && (object)frame.MeshContainer != null)
            {
                return ((LanlaNor.MeshContainerDerived)frame.MeshContainer).GetFrames();
            }
            return null;
        }

        public void SetFrames(LanlaNor.FrameDerived[] frames)
        {
        }

        /// <summary>
        /// True when sharp edges are in use or the character holder asks for soft edges.
        /// characterHolder must not be null when this is read.
        /// </summary>
        public bool RenderInSharpOrSoftEdges
        {
            get
            {
                return ((renderInSharpEdgesUsed || characterHolder.renderInSoftEdges));
            }
        }

        /// <summary>
        /// Forwards a design-mode refresh to this frame's mesh container with the same false
        /// argument used at the end of ApplyNormals. Nothing happens when there is no container.
        /// </summary>
        public void UpdateOnDesignMode()
        {
            LanlaNor.MeshContainerDerived mesh = (LanlaNor.MeshContainerDerived)frame.MeshContainer;
            if ((object)mesh != null)
            {
                mesh.UpdateOnDesignMode(frame, false);
            }
        }

        /// <summary>
        /// Returns one entry per smooth group of each vertex, in vertex-array order. Group 0 is
        /// read from smoothGroup0 and group i from smoothGroupsExtended[i - 1]. Example: a vertex
        /// with three smooth groups yields smoothGroup0, ext[0], ext[1], in that order. This order
        /// is what ApplyNormals reads back by position.
        /// </summary>
        private System.Collections.ArrayList GetVertexNormals()
        {
            System.Collections.ArrayList normalsHolder = new System.Collections.ArrayList();
            foreach (LanlaNor.BaseVertex vert in ar_Vertexs)
            {
                for (int i = 0; i < ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].numSmoothGroups; i++)
                {
                    VertexNormal vnormal = new VertexNormal();
                    vnormal.vertex = vert;
                    if (i == 0)
                    {
                        vnormal.normal = ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0.normal;
                    }
                    else
                    {
                        vnormal.normal = ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroupsExtended[i - 1].normal;
                    }
                    normalsHolder.Add(vnormal);
                }
            }
            return normalsHolder;
        }

        /// <summary>
        /// The cached normals list is reset on every call. It is rebuilt as plain vectors only when
        /// normals are marked modified and at least one smooth group exists, so otherwise it stays
        /// null.
        /// </summary>
        public void SetUpCustomNormals()
        {
            normals = null;
            if (normalsModified)
            {
                System.Collections.ArrayList vnormalsHolder = GetVertexNormals();
                if (vnormalsHolder.Count > 0)
                {
                    System.Collections.ArrayList customNormalHolder = new System.Collections.ArrayList();
                    foreach (VertexNormal vnormal in vnormalsHolder)
                    {
                        customNormalHolder.Add(vnormal.normal);
                    }
                    normals = customNormalHolder;
                }
            }
        }

        /// <summary>
        /// Only the base mesh component returns anything. In sharp or soft edge mode it returns the
        /// stored list that ApplyNormals or SetUpCustomNormals left, possibly null. Otherwise it
        /// builds a fresh list in GetVertexNormals order, or returns null when normals are
        /// unmodified or no smooth group exists.
        /// </summary>
        public System.Collections.ArrayList RetrieveNormals()
        {
            if ((object)this != (object)baseMeshComponent)
            {
                return null;
            }
            if (characterHolder != null && RenderInSharpOrSoftEdges)
            {
                return normals;
            }
            else
            {
                if (!normalsModified)
                {
                    return null;
                }
                System.Collections.ArrayList vnormalsHolder = GetVertexNormals();
                if (vnormalsHolder.Count > 0)
                {
                    System.Collections.ArrayList normalHolder = new System.Collections.ArrayList();
                    foreach (VertexNormal vnormal in vnormalsHolder)
                    {
                        normalHolder.Add(vnormal.normal);
                    }
                    return normalHolder;
                }
            }
            return null;
        }

        /// <summary>
        /// Takes a normals list in GetVertexNormals order and applies it in one of three ways.
        /// While exporting, it writes into the smooth-group store and the vertex buffer. In sharp
        /// or soft edge mode, it keeps the list itself. Otherwise it writes into the smooth-group
        /// store, marks normals modified and refreshes the render arrays. The design-mode refresh
        /// at the end runs after the try block, even when an exception was caught.
        /// </summary>
        public void ApplyNormals(System.Collections.ArrayList normalsIn)
        {
            if (normalsIn == null || normalsIn.Count == 0 || (object)this != (object)baseMeshComponent)
            {
                return;
            }
            try
            {
                if (characterHolder.exporting)
                {
                    // Only vertex buffers in the three position-normal formats below are
                    // rewritten. A mesh in any other format is left untouched, and neither the
                    // buffer nor the smooth-group store is changed.
                    if (normalsIn != null && (normalsIn.Count) > 0 && frame.MeshContainer.MeshData != null)
                    {
                        SlimDX.Direct3D9.Mesh mesh = frame.MeshContainer.MeshData.Mesh;
                        if (mesh != null)
                        {
                            if ((mesh.VertexFormat) == (CustomVertex.PositionNormal.Format))
                            {
                                // Lock(0, 0) locks the whole buffer. The finally block unlocks it
                                // even if reading, mapping or writing throws.
                                SlimDX.DataStream data = mesh.VertexBuffer.Lock(0, 0, SlimDX.Direct3D9.LockFlags.None);
                                try
                                {
                                data.Seek(0, System.IO.SeekOrigin.Begin);
                                // Reads VertexCount structs from the start of the locked buffer
                                // into a managed array that is edited and then written back.
                                CustomVertex.PositionNormal[] verts = data.ReadRange<CustomVertex.PositionNormal>(mesh.VertexCount);
                                if (verts != null)
                                {
                                    int pos = 0;
                                    foreach (LanlaNor.BaseVertex vert in ar_Vertexs)
                                    {
                                        for (int i = 0; i < ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].numSmoothGroups; i++)
                                        {
                                            // normalsIn is indexed by a running position over all
                                            // smooth groups of all vertices. A list shorter than
                                            // that total throws, and the catch block then clears
                                            // the modified state.
                                            SlimDX.Vector3 oneNormal = (SlimDX.Vector3)normalsIn[pos];
                                            // A normal is stored only when its X is below 100 and
                                            // the vertex is marked as customized. pos advances in
                                            // every case, so later entries stay aligned. Example:
                                            // an uncustomized vertex with two smooth groups
                                            // advances pos by 2 and writes nothing.
                                            if (oneNormal.X < 100.0f && vert.normalCustomized)
                                            {
                                                if (i == 0)
                                                {
                                                    ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0.normal = oneNormal;
                                                }
                                                else
                                                {
                                                    ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroupsExtended[i - 1].normal = oneNormal;
                                                }
                                            }
                                            pos++;
                                        }
                                    }
                                    // pos restarts and now counts buffer vertices in
                                    // attaching-group order, one per attaching smooth group. Each
                                    // gets the normal of the smooth group it names, where 0 means
                                    // smoothGroup0 and k means smoothGroupsExtended[k - 1].
                                    pos = 0;
                                    foreach (LanlaNor.BaseVertex vert in ar_Vertexs)
                                    {
                                        for (int i = 0; i < vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups; i++)
                                        {
                                            LanlaNor.VertexAttachingSmoothGroup[] aGroups;
                                            if (i == 0)
                                            {
                                                aGroups = LanlaNor.VertexAttachingGroup.GetVertexAttachingSmoothGroupArray(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0);
                                            }
                                            else
                                            {
                                                aGroups = LanlaNor.VertexAttachingGroup.GetVertexAttachingSmoothGroupArray(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i - 1]);
                                            }
                                            foreach (LanlaNor.VertexAttachingSmoothGroup sg in aGroups)
                                            {
                                                SlimDX.Vector3 oneNormal;
                                                if ((sg.vertexSmoothGroup) == 0)
                                                {
                                                    oneNormal = ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0.normal;
                                                }
                                                else
                                                {
                                                    oneNormal = ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroupsExtended[(sg.vertexSmoothGroup) - 1].normal;
                                                }
                                                verts[pos].Normal = oneNormal;
                                                pos++;
                                            }
                                        }
                                    }
                                }
                                // Seeks back to the start so the edited array overwrites the same
                                // vertices it was read from.
                                data.Seek(0, System.IO.SeekOrigin.Begin);
                                data.WriteRange(verts);
                                }
                                finally
                                {
                                    mesh.VertexBuffer.Unlock();
                                }
                            }
                            else if ((frame.MeshContainer.MeshData.Mesh.VertexFormat) == (CustomVertex.PositionNormalTextured.Format))
                            {
                                SlimDX.DataStream data = mesh.VertexBuffer.Lock(0, 0, SlimDX.Direct3D9.LockFlags.None);
                                try
                                {
                                data.Seek(0, System.IO.SeekOrigin.Begin);
                                CustomVertex.PositionNormalTextured[] verts = data.ReadRange<CustomVertex.PositionNormalTextured>(mesh.VertexCount);
                                if (verts != null)
                                {
                                    int pos = 0;
                                    foreach (LanlaNor.BaseVertex vert in ar_Vertexs)
                                    {
                                        for (int i = 0; i < ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].numSmoothGroups; i++)
                                        {
                                            SlimDX.Vector3 oneNormal = (SlimDX.Vector3)normalsIn[pos];
                                            if (oneNormal.X < 100.0f && vert.normalCustomized)
                                            {
                                                if (i == 0)
                                                {
                                                    ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0.normal = oneNormal;
                                                }
                                                else
                                                {
                                                    ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroupsExtended[i - 1].normal = oneNormal;
                                                }
                                            }
                                            pos++;
                                        }
                                    }
                                    pos = 0;
                                    foreach (LanlaNor.BaseVertex vert in ar_Vertexs)
                                    {
                                        for (int i = 0; i < vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups; i++)
                                        {
                                            LanlaNor.VertexAttachingSmoothGroup[] aGroups;
                                            if (i == 0)
                                            {
                                                aGroups = LanlaNor.VertexAttachingGroup.GetVertexAttachingSmoothGroupArray(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0);
                                            }
                                            else
                                            {
                                                aGroups = LanlaNor.VertexAttachingGroup.GetVertexAttachingSmoothGroupArray(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i - 1]);
                                            }
                                            foreach (LanlaNor.VertexAttachingSmoothGroup sg in aGroups)
                                            {
                                                SlimDX.Vector3 oneNormal;
                                                if ((sg.vertexSmoothGroup) == 0)
                                                {
                                                    oneNormal = ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0.normal;
                                                }
                                                else
                                                {
                                                    oneNormal = ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroupsExtended[(sg.vertexSmoothGroup) - 1].normal;
                                                }
                                                verts[pos].Normal = oneNormal;
                                                pos++;
                                            }
                                        }
                                    }
                                }
                                data.Seek(0, System.IO.SeekOrigin.Begin);
                                data.WriteRange(verts);
                                }
                                finally
                                {
                                    mesh.VertexBuffer.Unlock();
                                }
                            }
                            else if ((frame.MeshContainer.MeshData.Mesh.VertexFormat) == (CustomVertex.PositionNormalColored.Format))
                            {
                                SlimDX.DataStream data = mesh.VertexBuffer.Lock(0, 0, SlimDX.Direct3D9.LockFlags.None);
                                try
                                {
                                data.Seek(0, System.IO.SeekOrigin.Begin);
                                CustomVertex.PositionNormalColored[] verts = data.ReadRange<CustomVertex.PositionNormalColored>(mesh.VertexCount);
                                if (verts != null)
                                {
                                    int pos = 0;
                                    foreach (LanlaNor.BaseVertex vert in ar_Vertexs)
                                    {
                                        for (int i = 0; i < ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].numSmoothGroups; i++)
                                        {
                                            SlimDX.Vector3 oneNormal = (SlimDX.Vector3)normalsIn[pos];
                                            if (oneNormal.X < 100.0f && vert.normalCustomized)
                                            {
                                                if (i == 0)
                                                {
                                                    ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0.normal = oneNormal;
                                                }
                                                else
                                                {
                                                    ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroupsExtended[i - 1].normal = oneNormal;
                                                }
                                            }
                                            pos++;
                                        }
                                    }
                                    pos = 0;
                                    foreach (LanlaNor.BaseVertex vert in ar_Vertexs)
                                    {
                                        for (int i = 0; i < vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups; i++)
                                        {
                                            LanlaNor.VertexAttachingSmoothGroup[] aGroups;
                                            if (i == 0)
                                            {
                                                aGroups = LanlaNor.VertexAttachingGroup.GetVertexAttachingSmoothGroupArray(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0);
                                            }
                                            else
                                            {
                                                aGroups = LanlaNor.VertexAttachingGroup.GetVertexAttachingSmoothGroupArray(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i - 1]);
                                            }
                                            foreach (LanlaNor.VertexAttachingSmoothGroup sg in aGroups)
                                            {
                                                SlimDX.Vector3 oneNormal;
                                                if ((sg.vertexSmoothGroup) == 0)
                                                {
                                                    oneNormal = ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0.normal;
                                                }
                                                else
                                                {
                                                    oneNormal = ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroupsExtended[(sg.vertexSmoothGroup) - 1].normal;
                                                }
                                                verts[pos].Normal = oneNormal;
                                                pos++;
                                            }
                                        }
                                    }
                                }
                                data.Seek(0, System.IO.SeekOrigin.Begin);
                                data.WriteRange(verts);
                                }
                                finally
                                {
                                    mesh.VertexBuffer.Unlock();
                                }
                            }
                        }
                        else
                        {
                            // When the mesh data has no mesh, only the smooth-group store is
                            // updated, using the same X-below-100 and customized-vertex rule.
                            int pos = 0;
                            foreach (LanlaNor.BaseVertex vert in ar_Vertexs)
                            {
                                for (int i = 0; i < ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].numSmoothGroups; i++)
                                {
                                    SlimDX.Vector3 oneNormal = (SlimDX.Vector3)normalsIn[pos];
                                    if (oneNormal.X < 100.0f && vert.normalCustomized)
                                    {
                                        if (i == 0)
                                        {
                                            ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0.normal = oneNormal;
                                        }
                                        else
                                        {
                                            ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroupsExtended[i - 1].normal = oneNormal;
                                        }
                                    }
                                    pos++;
                                }
                            }
                        }
                    }
                }
                else if (RenderInSharpOrSoftEdges)
                {
                    // In sharp or soft edge mode the list reference itself is kept for
                    // RetrieveNormals, and the per-vertex smooth-group normals are not touched.
                    // Nothing is stored when the component has no polygons.
                    if (normalsIn != null && totalNumPolys > 0)
                    {
                        normals = normalsIn;
                    }
                }
                else
                {
                    // The cached list is cleared before the store is rewritten. normalsModified is
                    // set before the loop, so if the loop throws, the catch block resets it to
                    // false.
                    normals = null;
                    if (normalsIn != null && totalNumPolys > 0)
                    {
                        normalsModified = true;
                        int pos = 0;
                        foreach (LanlaNor.BaseVertex vert in ar_Vertexs)
                        {
                            for (int i = 0; i < ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].numSmoothGroups; i++)
                            {
                                SlimDX.Vector3 oneNormal = (SlimDX.Vector3)normalsIn[pos];
                                if (oneNormal.X < 100.0f && vert.normalCustomized)
                                {
                                    if (i == 0)
                                    {
                                        ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0.normal = oneNormal;
                                    }
                                    else
                                    {
                                        ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroupsExtended[i - 1].normal = oneNormal;
                                    }
                                }
                                pos++;
                            }
                        }
                        // The render vertex arrays are refreshed only for a component with neither
                        // a subdivision parent nor a subdivision component.
                        if (subdivisionParentComponent == null && subdivisionComponent == null)
                        {
                            UpdateRenderMeshNormals();
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                // On failure the modified flag and the cached list are reset together, so later
                // calls see no custom normals rather than a half-applied set.
                normalsModified = false;
                normals = null;
                if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(exp.ToString());
                }
            }
            // This runs whether or not the try block failed, and only for components without
            // subdivision links that have a frame.
            if (subdivisionParentComponent == null && subdivisionComponent == null && (SlimDX.Direct3D9.Frame)frame != (SlimDX.Direct3D9.Frame)null)
            {
                LanlaNor.MeshContainerDerived mesh = (LanlaNor.MeshContainerDerived)frame.MeshContainer;
                if ((object)mesh != null)
                {
                    mesh.UpdateOnDesignMode(frame, false);
                }
            }
        }

        /// <summary>
        /// Transforms every normal in each cached render-vertex array by mat.
        /// Vector3.TransformNormal ignores the translation row and does not renormalize the result,
        /// so a scaling matrix changes normal lengths. Arrays that are null are skipped.
        /// </summary>
        public void UpdateRenderMeshNormals(SlimDX.Matrix mat)
        {
            CustomVertex.PositionNormal[] verts1 = ((LanlaNor.MeshContainerDerived)frame.MeshContainer).vertsPositionNormal;
            CustomVertex.PositionNormalTextured[] verts2 = ((LanlaNor.MeshContainerDerived)frame.MeshContainer).vertsPositionNormalTextured;
            CustomVertex.PositionNormalColored[] verts3 = ((LanlaNor.MeshContainerDerived)frame.MeshContainer).vertsPositionNormalColored;
            LanlaNor.Character.PositionNormalColoredTextured[] verts4 = ((LanlaNor.MeshContainerDerived)frame.MeshContainer).vertsPositionNormalColoredTextured;
            if (verts1 != null || verts2 != null || verts3 != null || verts4 != null)
            {
                if (verts1 != null)
                {
                    for (int i = 0; i < verts1.Length; i++)
                    {
                        verts1[i].Normal = SlimDX.Vector3.TransformNormal(verts1[i].Normal, mat);
                    }
                }
                if (verts2 != null)
                {
                    for (int i = 0; i < verts2.Length; i++)
                    {
                        verts2[i].Normal = SlimDX.Vector3.TransformNormal(verts2[i].Normal, mat);
                    }
                }
                if (verts3 != null)
                {
                    for (int i = 0; i < verts3.Length; i++)
                    {
                        verts3[i].Normal = SlimDX.Vector3.TransformNormal(verts3[i].Normal, mat);
                    }
                }
                if (verts4 != null)
                {
                    for (int i = 0; i < verts4.Length; i++)
                    {
                        verts4[i].SetNormal(SlimDX.Vector3.TransformNormal(verts4[i].GetNormal(), mat));
                    }
                }
            }
        }

        /// <summary>
        /// Copies the per-vertex smooth-group normals into every cached render-vertex array in
        /// attaching-group order. One position counter is shared across all arrays and checked
        /// against each array's length on its own. Example: with lengths 10 and 20, position 12 is
        /// written only to the longer array.
        /// </summary>
        public void UpdateRenderMeshNormals()
        {
            CustomVertex.PositionNormal[] verts1 = ((LanlaNor.MeshContainerDerived)frame.MeshContainer).vertsPositionNormal;
            CustomVertex.PositionNormalTextured[] verts2 = ((LanlaNor.MeshContainerDerived)frame.MeshContainer).vertsPositionNormalTextured;
            CustomVertex.PositionNormalColored[] verts3 = ((LanlaNor.MeshContainerDerived)frame.MeshContainer).vertsPositionNormalColored;
            LanlaNor.Character.PositionNormalColoredTextured[] verts4 = ((LanlaNor.MeshContainerDerived)frame.MeshContainer).vertsPositionNormalColoredTextured;
            if (verts1 != null || verts2 != null || verts3 != null || verts4 != null)
            {
                int pos = 0;
                foreach (LanlaNor.BaseVertex vert in ar_Vertexs)
                {
                    // A vertex's attaching groups come from its own component, while its
                    // smooth-group normals are read from this component's arrays by the same
                    // index.
                    for (int i = 0; i < vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups; i++)
                    {
                        LanlaNor.VertexAttachingSmoothGroup[] aGroups;
                        if (i == 0)
                        {
                            aGroups = LanlaNor.VertexAttachingGroup.GetVertexAttachingSmoothGroupArray(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0);
                        }
                        else
                        {
                            aGroups = LanlaNor.VertexAttachingGroup.GetVertexAttachingSmoothGroupArray(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i - 1]);
                        }
                        foreach (LanlaNor.VertexAttachingSmoothGroup sg in aGroups)
                        {
                            SlimDX.Vector3 oneNormal;
                            if ((sg.vertexSmoothGroup) == 0)
                            {
                                oneNormal = ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0.normal;
                            }
                            else
                            {
                                oneNormal = ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroupsExtended[(sg.vertexSmoothGroup) - 1].normal;
                            }

                            if (verts1 != null && pos < (verts1.Length))
                            {
                                verts1[pos].Normal = oneNormal;
                            }
                            if (verts2 != null && pos < (verts2.Length))
                            {
                                verts2[pos].Normal = oneNormal;
                            }
                            if (verts3 != null && pos < (verts3.Length))
                            {
                                verts3[pos].Normal = oneNormal;
                            }
                            if (verts4 != null && pos < (verts4.Length))
                            {
                                verts4[pos].SetNormal(oneNormal);
                            }
                            pos++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Averages the positions that the per-group overload returns for each attaching group of
        /// the vertex. Example: three groups where two succeed with (1,0,0) and (3,0,0) give
        /// (2,0,0) and true. If no group succeeds, it returns false with vPos left at zero.
        /// </summary>
        public static bool Get3DPositionBaseOnUVSpace(LanlaNor.BaseVertex vert, out SlimDX.Vector3 vPos)
        {
            vPos = SlimDX.Vector3.Zero;
            int numVectors = 0;
            LanlaNor.BaseComponent component = vert.component;
            int vertIndex = vert.vertexIndexInArray;
            SlimDX.Vector3 oneVector = SlimDX.Vector3.Zero;
            for (int i = 0; i < component.ar_VertexAttachingGroupInfos[vertIndex].numAttachingGroups; i++)
            {
                if (i == 0)
                {
                    if (Get3DPositionBaseOnUVSpace(component, vertIndex, ref component.ar_VertexSmoothGroupInfos[vertIndex].smoothGroup0, ref component.ar_VertexAttachingGroupInfos[vertIndex].attachingGroup0, out oneVector))
                    {
                        vPos = vPos + oneVector;
                        numVectors++;
                    }
                }
                else
                {
                    if (Get3DPositionBaseOnUVSpace(component, vertIndex, ref component.ar_VertexSmoothGroupInfos[vertIndex].smoothGroup0, ref component.ar_VertexAttachingGroupInfos[vertIndex].attachingGroupsExtended[i - 1], out oneVector))
                    {
                        vPos = vPos + oneVector;
                        numVectors++;
                    }
                }
            }
            if (numVectors > 0)
            {
                // Multiplies by the reciprocal of the number of successful groups to average them.
                // numVectors is above zero here, so there is no division by zero.
                vPos = vPos * (1.0f / numVectors);
                return true;
            }
            return false;
        }
    }
}
