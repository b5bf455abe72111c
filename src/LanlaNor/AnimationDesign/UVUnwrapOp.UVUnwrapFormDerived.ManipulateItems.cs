using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;

#region UVUnwrapOp Derived Class

namespace LanlaNor.AnimationDesign
{
    #region UVUnwrapOp Derived Class Definition

    public partial class UVUnwrapOp
    {
        partial class UVUnwrapFormDerived : UVUnwrapForm
        {
            #region General Operation Overriden Methods

            /// <summary>
            /// Manipulation migh not happen on hit detect. Thre is this hook that will be called so that a derived class
            /// can do something to save off the selected item positions at the start of a manipulation. For example, texture space manipulations
            /// when using the mouse would call this method
            /// </summary>
            protected override void SaveItemPositions(Point txPt, Size txSize, int x, int y)
            {
                //call compute manipulation info to get the center and to save off all the selection verts reference positions
                bool hasVerts;
                Vector2 selectionCenter;
                float selectionWidth;
                float selectionHeight;

                // Passing true refreshes every unlocked vertex's prevPos as well as computing the
                // center.
                ComputeManipulateInfo(txPt, txSize, x, y, true, out hasVerts, out selectionCenter,
                    out selectionWidth, out selectionHeight);

                //save off the data we need
                if (hasVerts)
                {
                    selectedItemMassCenter = selectionCenter;
                    // Records which side of the center the press landed on. A press exactly on the
                    // center counts as not-left.
                    mouseDownOnMassCenterLeft = x - selectionCenter.X > 0;
                }
            }

            /// <summary>
            /// an item should be selected based on what ever selection rules are appropriate for this
            /// operation and then these methods will be called to actuall manipulate the items.
            /// </summary>
            protected override void ComputeManipulateInfo(Point txPt, Size txSize, int x, int y, bool updateVertexReferencePosition, out bool hasVerts, out Vector2 selectionCenter,
                out float selectionWidth, out float selectionHeight)
            {
                hasVerts = false;

                selectionCenter = Vector2.Zero;
                selectionWidth = 0;
                selectionHeight = 0;

                float minSelectionX = float.MaxValue;
                float maxSelectionX = float.MinValue;
                float minSelectionY = float.MaxValue;
                float maxSelectionY = float.MinValue;

                //get min and max
                if (selectedUVVerticesInternal.Count > 0)
                {
                    foreach (UVVertex uvVert in selectedUVVerticesInternal)
                    {
                        if (uvVert.locked)
                            continue;

                        hasVerts = true;

                        // Converts normalized uv into texture-space pixels: a vertex at u 0.5 on a
                        // 256-wide texture at txPt.X 10 lands at X 138.
                        Vector2 pos = new Vector2(txSize.Width * uvVert.vagu + txPt.X, txSize.Height * uvVert.vagv + txPt.Y);

                        // When requested, the computed pixel position becomes the reference that
                        // rotate and scale later transform from.
                        if (updateVertexReferencePosition)
                            uvVert.prevPos = pos;

                        if (minSelectionX > pos.X)
                            minSelectionX = pos.X;

                        if (maxSelectionX < pos.X)
                            maxSelectionX = pos.X;

                        if (minSelectionY > pos.Y)
                            minSelectionY = pos.Y;

                        if (maxSelectionY < pos.Y)
                            maxSelectionY = pos.Y;
                    }

                    // Soft-selected vertices are only visited when at least one hard-selected
                    // vertex exists. Their bounds widen the box, but on their own they never set
                    // hasVerts.
                    foreach (UVVertex uvVert in softSelectedUVVertices)
                    {
                        if (uvVert.locked)
                            continue;

                        Vector2 pos = new Vector2(txSize.Width * uvVert.vagu + txPt.X, txSize.Height * uvVert.vagv + txPt.Y);

                        if (updateVertexReferencePosition)
                            uvVert.prevPos = pos;

                        if (minSelectionX > pos.X)
                            minSelectionX = pos.X;

                        if (maxSelectionX < pos.X)
                            maxSelectionX = pos.X;

                        if (minSelectionY > pos.Y)
                            minSelectionY = pos.Y;

                        if (maxSelectionY < pos.Y)
                            maxSelectionY = pos.Y;
                    }
                }

                //compute info:
                if (hasVerts)
                {
                    selectionWidth = maxSelectionX - minSelectionX;
                    selectionHeight = maxSelectionY - minSelectionY;

                    selectionCenter = new Vector2(minSelectionX + 0.5f * selectionWidth ,
                        minSelectionY + 0.5f * selectionHeight);
                }
            }

            /// <summary>
            /// translate item based on whatever parameters are appropriate for this operation
            /// </summary>
            protected override void MoveItems(Point txPt , Size txSize , float x , float y , bool isFineTransform)
            {
                // When both axes are locked, nothing moves. This early return skips the render
                // too, although free-form mode would otherwise have overridden each lock.
                if ( vLocked && uLocked)
                    return;

                //constrain x if need be
                if (uLocked && (false == inFreeFormMode))
                    x = 0;

                //constrain y if need be
                if (vLocked && (false == inFreeFormMode))
                    y = 0;

                if (isFineTransform)
                {
                    // Fine mode moves one tenth as far: a 20-pixel drag becomes 2 pixels.
                    x *= 0.1f;
                    y *= 0.1f;
                }

                movingItems = true;

                //we will be changing the position of all these verts
                foreach (UVVertex uvVert in selectedUVVerticesInternal)
                {
                    //make sure this vert is not locked
                    if (uvVert.locked)
                        continue;

                    Vector2 trans = new Vector2(x, y);
                    // Pixel delta to uv delta: 20 pixels on a 200-pixel-wide texture is 0.1 in u.
                    trans.X /= txSize.Width;
                    trans.Y /= txSize.Height;

                    uvVert.vagu += trans.X;
                    uvVert.vagv += trans.Y;

                    //update the reference position
                    uvVert.ConvertUVValuesToPosition(txPt, txSize);

                    //flag the position change
                    itemPosChanged = true;
                }

                //also move the soft selected items based on the weights
                foreach (UVVertex uvVert in softSelectedUVVertices)
                {
                    //make sure this vert is not locked
                    if (uvVert.locked)
                        continue;

                    Vector2 trans = new Vector2(x , y);
                    trans.X /= txSize.Width;
                    trans.Y /= txSize.Height;

                    // Soft vertices follow by their weight. Weight 0.5 moves them half the hard
                    // delta.
                    uvVert.vagu += uvVert.selectionWeight * trans.X;
                    uvVert.vagv += uvVert.selectionWeight * trans.Y;

                    //update the reference position
                    uvVert.ConvertUVValuesToPosition(txPt, txSize);

                    //flag the position change
                    itemPosChanged = true;
                }

                FullRender();

                //pass off the change
                if (false == this.updateOnMouseUpOnly)
                    UpdateMeshUVMappings();
            }

            /// <summary>
            /// if this operation supports rotation, it should override these method to provide rotation capabilities
            /// </summary>
            protected void RotateItems(Point txPt, Size txSize, Vector2 center, float angle, ArrayList verts)
            {
                Vector3 pt = new Vector3(center.X, center.Y, 0);

                //transforms: 
                //(1) translate the point to center the coordinate system on the pivot point 
                //(2) rotate about the z axis 
                //(3) apply the pivot translation (to revert the original translation)
                Matrix PivotTranslate = Matrix.Translation(center.X, center.Y, 0);
                Matrix PivotTranslateInv = Matrix.Invert(PivotTranslate);
                Matrix RotateZ = Matrix.RotationZ(angle);

                //make sure we have at least two verts before we attempt to rotate, otherwise
                //there will be no rotation effect for fewer vertices. the vertices get weird
                //also hard for the user to tell
                int numValidVerts = 0;
                foreach (Object obj in verts)
                {
                    UVVertex uvVert = (UVVertex)obj;

                    if (uvVert.locked)
                        continue;

                    numValidVerts++;

                    if (numValidVerts > 1)
                        break;
                }

                if (numValidVerts > 1)
                {
                    //we will be changing the position of all these verts
                    foreach (UVVertex uvVert in verts)
                    {
                        //make sure this vert is not locked
                        if (uvVert.locked)
                            continue;

                        // Rotation likewise starts from prevPos captured at manipulation start.
                        // The angle is the total from the start, not a delta since the last call.
                        Vector3 vec = new Vector3(uvVert.prevPos.X, uvVert.prevPos.Y, 0);

                        // Apply the translations to the vertex 
                        vec = Vector3.TransformCoordinate(vec, PivotTranslateInv * RotateZ * PivotTranslate);

                        //convert back to uv space
                        uvVert.vagu = (vec.X - txPt.X) / txSize.Width;
                        uvVert.vagv = (vec.Y - txPt.Y) / txSize.Height;

                        //update the reference position
                        uvVert.ConvertUVValuesToPosition(txPt, txSize);
                    }
                }

                FullRender();

                //pass off the change
                if (false == this.updateOnMouseUpOnly)
                    UpdateMeshUVMappings();
            }

            /// <summary>
            /// if this operation supports rotation, it should override these method to provide rotation capabilities
            /// </summary>
            protected void RotateItemsSoft(Point txPt, Size txSize, Vector2 center, float angle, ArrayList verts)
            {
                //make sure we have at least two verts before we attempt to rotate, otherwise
                //there will be no rotation effect for fewer vertices. the vertices get weird
                //also hard for the user to tell
                int numValidVerts = 0;
                foreach (Object obj in verts)
                {
                    UVVertex uvVert = (UVVertex)obj;

                    if (uvVert.locked)
                        continue;

                    numValidVerts++;

                    if (numValidVerts > 1)
                        break;
                }

                if (numValidVerts > 1)
                {
                    Vector3 pt = new Vector3(center.X, center.Y, 0);

                    //transforms: 
                    //(1) translate the point to center the coordinate system on the pivot point 
                    //(2) rotate about the z axis 
                    //(3) apply the pivot translation (to revert the original translation)
                    Matrix PivotTranslate = Matrix.Translation(center.X, center.Y, 0);
                    Matrix PivotTranslateInv = Matrix.Invert(PivotTranslate);

                    //we will be changing the position of all these verts
                    foreach (UVVertex uvVert in verts)
                    {
                        //make sure this vert is not locked
                        if (uvVert.locked)
                            continue;

                        // Each soft vertex turns by its own weighted angle. With weight 0.25 and
                        // angle 40°, it rotates 10° about the same pivot.
                        Matrix RotateZ = Matrix.RotationZ(uvVert.selectionWeight * angle);

                        Vector3 vec = new Vector3(uvVert.prevPos.X, uvVert.prevPos.Y, 0);

                        // Apply the translations to the vertex 
                        vec = Vector3.TransformCoordinate(vec, PivotTranslateInv * RotateZ * PivotTranslate);

                        //convert back to uv space
                        uvVert.vagu = (vec.X - txPt.X) / txSize.Width;
                        uvVert.vagv = (vec.Y - txPt.Y) / txSize.Height;

                        //update the reference position
                        uvVert.ConvertUVValuesToPosition(txPt, txSize);
                    }
                }
            }

            /// <summary>
            /// if this operation supports rotation, it should override these method to provide rotation capabilities
            /// </summary>
            protected override void RotateItems(Point txPt, Size txSize, Vector2 center, float angle)
            {
                //make sure we have at least two verts before we attempt to rotate, otherwise
                //there will be no rotation effect for fewer vertices. the vertices get weird
                //also hard for the user to tell
                int numValidVerts = 0;
                foreach (Object obj in selectedUVVerticesInternal)
                {
                    UVVertex uvVert = (UVVertex)obj;

                    if (uvVert.locked)
                        continue;

                    numValidVerts++;

                    if (numValidVerts > 1)
                        break;
                }

                foreach (Object obj in softSelectedUVVertices)
                {
                    UVVertex uvVert = (UVVertex)obj;

                    if (uvVert.locked)
                        continue;

                    numValidVerts++;

                    if (numValidVerts > 1)
                        break;
                }

                // With fewer than two unlocked vertices in total, nothing rotates and only a
                // redraw happens.
                if (numValidVerts > 1)
                {
                    //we rotate the soft verts first becuase we use their reference points based on the estimated pivot
                    //point from the state when we first clicked on the ring. If we modify those verts
                    //first the center gets wonky
                    RotateItemsSoft(txPt, txSize, center, angle, softSelectedUVVertices);

                    //once we are rotated, we need the estimated center again. this is done by compute manipulate info, which
                    //updates the ref position
                    RotateItems(txPt, txSize, center, angle, selectedUVVerticesInternal);

                    //flag the item pos change
                    itemPosChanged = true;

                    //note: rotation ignores locks - do not do anything for locking
                    return;
                }
                else
                {
                    //just do a full flush - if this was not under the cursor nothing has changed
                    FullRender();
                }

                //pass off the change
                if (false == this.updateOnMouseUpOnly)
                    UpdateMeshUVMappings();
            }

            /// <summary>
            /// if this operation supports scaling, it should override these method to provide scaling capabilities
            /// </summary>
            ///  
            protected override void ScaleItems(Point txPt, Size txSize, Vector2 center, Vector2 scale)
            {
                //this assumes that you can't scale a single vert. This is a precaution to prevent errors since all 
                //our methods assume at least 2 verts. So to global scale, the user has to select at least two verts (not locked)

                if ( vLocked && uLocked)
                    return;

                // Counting stops at two. Only "more than one unlocked vertex across hard and soft
                // selections" matters, so long selections are not fully walked.
                int numValidVerts = 0;
                foreach (Object obj in selectedUVVerticesInternal)
                {
                    UVVertex uvVert = (UVVertex)obj;

                    if (uvVert.locked)
                        continue;

                    numValidVerts++;

                    if (numValidVerts > 1)
                        break;
                }

                foreach (Object obj in softSelectedUVVertices)
                {
                    UVVertex uvVert = (UVVertex)obj;

                    if (uvVert.locked)
                        continue;

                    numValidVerts++;

                    if (numValidVerts > 1)
                        break;
                }

                if (numValidVerts > 1)
                {
                    Vector3 pt = new Vector3(center.X, center.Y, 0);

                    //transforms: 
                    //(1) translate the point to center the coordinate system on the pivot point 
                    //(2) scale
                    //(3) apply the pivot translation (to revert the original translation)
                    Matrix PivotTranslate = Matrix.Translation(center.X, center.Y, 0);
                    Matrix PivotTranslateInv = Matrix.Invert(PivotTranslate);
                    
                    Matrix ScaleTransform = Matrix.Scaling(scale.X, scale.Y, 1.0f);

                    bool exceedsBoundaryLimit = false;
                    // Magnitude cap for a scaled u or v. A vertex already beyond it is still
                    // allowed to shrink: the test only rejects a value that is past the cap and
                    // also larger in magnitude than the vertex's current value.
                    float boundaryLimit = 2.1474837e+08f;

                    //scales along the u and v directions happen independently. A scale in the u direction does not affect v and vice-versa
                    //NOTE: AS soon as we detect any range violation, break the loop because it means the scaling will push some vertices
                    //out of context. Just don't allow it.
                    foreach (UVVertex uvVert in selectedUVVerticesInternal)
                    {
                        //make sure this vert is not locked
                        if (uvVert.locked)
                        {
                            continue;
                        }
                        
                        // Scaling starts from prevPos, the reference position captured when the
                        // manipulation began, not from the current position. Scale is therefore
                        // absolute per drag and does not compound between mouse moves.
                        Vector3 vec = new Vector3(uvVert.prevPos.X, uvVert.prevPos.Y, 0);

                        // Apply the translations to the vertex 
                        vec = Vector3.TransformCoordinate(vec, PivotTranslateInv * ScaleTransform * PivotTranslate);

                        //convert to uv space
                        float newU = (vec.X - txPt.X) / txSize.Width;
                        float newV = (vec.Y - txPt.Y) / txSize.Height;

                        //store these values off as temps so that when we are done, we can set the vert back onto this value
                        uvVert.uTemp = newU;
                        uvVert.vTemp = newV;

                        // If any single hard-selected vertex would be pushed out of range, the
                        // whole scale is rejected and no vertex moves. The uTemp and vTemp values
                        // staged so far are then left unused.
                        if (System.Math.Abs(uvVert.uTemp) > boundaryLimit && System.Math.Abs(uvVert.uTemp) > System.Math.Abs(uvVert.vagu))
                        {
                            exceedsBoundaryLimit = true;
                            break;
                        }

                        if (System.Math.Abs(uvVert.vTemp) > boundaryLimit && System.Math.Abs(uvVert.vTemp) > System.Math.Abs(uvVert.vagv))
                        {
                            exceedsBoundaryLimit = true;
                            break;
                        }
                    }

                    // Second pass: it runs only when every hard-selected vertex passed the range
                    // check. That keeps the scale all-or-nothing for the hard selection.
                    if ( false == exceedsBoundaryLimit )
                    {
                        //if we never exceeded any boundary, then set the values back - this means values for all verts have
                        //validated scaling
                        foreach (UVVertex uvVert in selectedUVVerticesInternal)
                        {
                            //make sure this vert is not locked
                            if (uvVert.locked)
                                continue;

                            float newU = uvVert.uTemp;
                            float newV = uvVert.vTemp;

                            // The per-axis lock suppresses the write for that axis unless
                            // free-form mode overrides it. The new value has already been
                            // computed, so it is just discarded.
                            if (!uLocked || inFreeFormMode)
                            {
                                // An infinite or NaN result, for example from a zero texture
                                // width, leaves the old u unchanged instead of corrupting it.
                                if (false == float.IsInfinity(newU) && false == float.IsNaN(newU))
                                    uvVert.vagu = newU;
                            }

                            if (!vLocked || inFreeFormMode)
                            {
                                if (false == float.IsInfinity(newV) && false == float.IsNaN(newV))
                                    uvVert.vagv = newV;
                            }

                            //update the reference position
                            uvVert.ConvertUVValuesToPosition(txPt, txSize);

                            //flag the position change
                            itemPosChanged = true;
                        }

                        // Soft vertices are not range-checked. They are applied straight after the
                        // hard pass, using the same pivot matrices.
                        foreach (UVVertex uvVert in softSelectedUVVertices)
                        {
                            //make sure this vert is not locked
                            if (uvVert.locked)
                                continue;

                            // Soft vertices scale by a factor that blends between 1 and the full
                            // scale by weight. With weight 0.5 and scale.X 3, the factor is
                            // 0.5*(3-1)+1 = 2. Weight 0 leaves the vertex in place and weight 1
                            // gives the full scale.
                            ScaleTransform = Matrix.Scaling(uvVert.selectionWeight * (scale.X - 1.0f) + 1.0f, uvVert.selectionWeight * (scale.Y - 1.0f) + 1.0f, 1.0f);

                            Vector3 vec = new Vector3(uvVert.prevPos.X, uvVert.prevPos.Y, 0);

                            // Apply the translations to the vertex 
                            vec = Vector3.TransformCoordinate(vec, PivotTranslateInv * ScaleTransform * PivotTranslate);

                            //convert to uv space
                            float newU = (vec.X - txPt.X) / txSize.Width;
                            float newV = (vec.Y - txPt.Y) / txSize.Height;

                            if (!uLocked || inFreeFormMode)
                            {
                                if (false == float.IsInfinity(newU) && false == float.IsNaN(newU))
                                    uvVert.vagu = newU;
                            }

                            if (!vLocked || inFreeFormMode)
                            {
                                if (false == float.IsInfinity(newV) && false == float.IsNaN(newV))
                                    uvVert.vagv = newV;
                            }

                            //update the reference position
                            uvVert.ConvertUVValuesToPosition(txPt, txSize);

                            //flag the position change
                            itemPosChanged = true;
                        }
                    }
                }

                FullRender();

                //pass off the change
                if (false == this.updateOnMouseUpOnly)
                    UpdateMeshUVMappings();
            }

            /// <summary>
            /// returns true if there is at least one selected uv vertex
            /// </summary>
            protected override bool HasSelectedItem()
            {
                return selectedUVVerticesInternal.Count > 0;
            }

            /// <summary>
            /// Perform the actual target mapping of items based on the operation. Only perform the mapping only
            /// if the items ref state was captured and stored into the reference members. Use mask values to restrict
            /// which items/features are target mapped
            /// </summary>
            protected override void TargetMoveVertex(int x, int y)
            {
                if (selectedUVVerticesInternal.Count > 0)
                {
                    bool hasEdge;
                    bool hasRing;
                    bool hasVert;
                    bool hasFace;
                    UVVertex uvVert;
                    DetectUnderCursorItem(x, y, null, out hasEdge, out hasRing, out hasVert, out hasFace, out uvVert);

                    if (uvVert != null)
                    {
                        ArrayList selection = new ArrayList();

                        // Locked vertices are left out of the weld. If all of them are locked,
                        // nothing happens.
                        foreach (UVVertex uvVertSel in selectedUVVerticesInternal)
                        {
                            if (uvVertSel.locked)
                                continue;

                            selection.Add(uvVertSel);
                        }

                        if (selection.Count > 0)
                        {
                            //weld into a point
                            Weld(selection, uvVert, false, true);
                        }
                    }
                }
            }

            protected override void TargetWeld(object objA, object objB)
            {
                UVVertex uvVertA = (UVVertex)objA;
                UVVertex uvVertB = (UVVertex)objB;

                ArrayList selection = new ArrayList();
                selection.Add(uvVertA);

                // The island checkbox is forwarded to the weld. Unlike the cursor-target path,
                // this one always renders and pushes the mesh update immediately.
                Weld(selection, uvVertB, false, true , cbxIsland.Checked);

                //force full flush
                FullRender();

                //update mesh for current vertex weld
                UpdateMeshUVMappings();
            }

            /// <summary>
            /// State kept across an island drag: the last mouse point and a table whose keys are
            /// the island's vertices. The values are not used by the move shown here.
            /// </summary>
            private class IslandDragMoveInfo
            {
                public LineofSight ls = new LineofSight();
                /// <summary>
                /// stores the reference grab point of the mouse so we can compute a move of all the island verts
                /// </summary>
                public System.Drawing.Point e = new System.Drawing.Point();
                /// <summary>
                /// stores the tb index values mapped to the uv coordinates for every vertex on the island - so that when we move back and the
                /// indices may actually swap, we are still moving the correct UV values
                /// </summary>
                public Hashtable tb_uvVert_uv = new Hashtable();
            }

            /// <summary>
            /// A middle button drag from a tile's hot spot takes the selected islands, or with none
            /// selected the islands in the tile as the tile's Pack does, under one UV move key; they
            /// move from the press point.
            /// </summary>
            protected override void CreateIslandDrag(System.Windows.Forms.MouseEventArgs e)
            {
                ArrayList islands = GetSelectedIslands();
                if (islands == null || islands.Count == 0)
                    islands = GetIslandsInTile();
                if (islands.Count == 0)
                    return;

                IslandDragMoveInfo info = new IslandDragMoveInfo();
                info.e = new System.Drawing.Point(mouseX, mouseY);
                foreach (UVIsland island in islands)
                {
                    foreach (UVVertex uvVert in island.uvVertices)
                        info.tb_uvVert_uv[uvVert] = new Vector2(uvVert.vagu, uvVert.vagv);
                }
                CreateTemperaryUVMoveKey("Move uv island", true);
                islandDragMoveInfo = info;
                DragMoveIslands(e);
            }

            /// <summary>
            /// The release ends the island drag: the mesh takes the moved UVs and the move is one
            /// undo step.
            /// </summary>
            protected override void FinishIslandDrage()
            {
                UpdateMeshUVMappings();
                ConfirmUVMoveKey();
                islandDragMoveInfo = null;
            }

            protected override void DragMoveIslands(System.Windows.Forms.MouseEventArgs e)
            {
                if (null == islandDragMoveInfo)
                    return;

                IslandDragMoveInfo info = (IslandDragMoveInfo)islandDragMoveInfo;

                //handle the case where we were in the middle of modifying all the items in an island
                int xChange = e.X - info.e.X;
                int yChange = e.Y - info.e.Y;

                Size txSize = this.textureSize;
                Vector2 v = new Vector2(xChange, yChange);

                //make the change from texture space to uv space
                v.X /= txSize.Width;
                v.Y /= txSize.Height;

                //move all the verts in the island
                foreach (UVVertex uvVert in info.tb_uvVert_uv.Keys)
                {
                    uvVert.vagu += v.X;
                    uvVert.vagv += v.Y;
                }

                //force full flush
                FullRender();

                //update mesh for all verts that we have modified
                if (false == this.updateOnMouseUpOnly)
                    UpdateMeshUVMappings();

                //since this is now a drag event, reset the e to account for where we actually are moving to - so the next time this is called
                //we will be moving by the drag amount instead of the drag + the line of sight difference. Since the line of sight is being 
                //kept track of separately, this does not affect it. We need this so completion and cancel will work correctly
                info.e = e.Location;
            }
            #endregion

            /// <summary>
            /// when the user mouses up on one edge and the mouse down was on another edge, this method will attemp to find a matching
            /// selection loop between the edges making up the loops. Since selection loops can be just one edge in some cases, we need an algo that will
            /// look at both items and try to match up the one or two selection loops between both edges
            /// </summary>
            void FindMatchingSelectionLoops( UVIsland island1 , UVIsland island2 , UVEdge edge1 , UVEdge edge2, 
                out ArrayList loopEdges1, out ArrayList loopEdges2, out ArrayList loopVerts1, out ArrayList loopVerts2)
            {
                ArrayList dummy1;
                ArrayList dummy2;
                ArrayList dummy3;
                ArrayList dummy4;

                FindMatchingSelectionLoops(island1, island2, edge1, edge2, out loopEdges1, out loopEdges2, out loopVerts1, out loopVerts2,
                    out dummy1, out dummy2, out dummy3, out dummy4);
            }

            /// <summary>
            /// when the user mouses up on one edge and the mouse down was on another edge, this method will attemp to find a matching
            /// selection loop between the edges making up the loops. Since selection loops can be just one edge in some cases, we need an algo that will
            /// look at both items and try to match up the one or two selection loops between both edges
            /// </summary>
            void FindMatchingSelectionLoops( UVIsland island1 , UVIsland island2 , UVEdge edge1 , UVEdge edge2, 
                out ArrayList loopEdges1, out ArrayList loopEdges2, out ArrayList loopVerts1, out ArrayList loopVerts2, 
                out ArrayList arLoopEdges1, out ArrayList arLoopEdges2, out ArrayList arLoopVerts1, out ArrayList arLoopVerts2)
            {
                loopVerts1 = null;
                loopVerts2 = null;

                // Loop 1 always comes from the pressed edge. Loop 2 stays null, which means no
                // match, unless edge2 is selected or both edges map to the same polygon edge.
                loopEdges1 = UVUnwrapOp.UVIsland.GetEdgeSelectionLoop(edge1);
                loopEdges2 = null;

                //always pass back valid (possibly empty) lists for the additional loops
                arLoopEdges1 = new ArrayList();
                arLoopEdges2 = new ArrayList();
                arLoopVerts1 = new ArrayList();
                arLoopVerts2 = new ArrayList();

                //assume pulling the selection loop from edge 2 will be different
                if ( edge2.selected)
                    loopEdges2 = UVUnwrapOp.UVIsland.GetEdgeSelectionLoop(edge2);
                else if ( edge1.isPolygonEdge && edge2.isPolygonEdge && edge1.polyEdge == edge2.polyEdge)
                {
                    //if the selection loop on edge1 is the same edge, the loop has to be the same - this is an automatic assumption
                    //we do not need to call GetPolyEdgeSelectionLoop, which would be trivial and would not give the correct result anyway
                    if ( 1 == loopEdges1.Count)
                    {
                        loopEdges2 = new ArrayList();
                        loopEdges2.Add(edge2);
                    }
                    else
                    {
                        //computation is supposed to generate matching loop verts, which are in some cases going to be backwards by the nature of how the selection works.
                        //so the computation has to take the backwards order into account
                        loopEdges2 = UVUnwrapOp.UVIsland.GetEdgeSelectionLoop(edge2, edge1, loopEdges1);
                    }
                }

                // Matching goes ahead only when both loops exist and have equal edge counts.
                // Otherwise the vertex outputs stay null.
                if (null != loopEdges1 && null != loopEdges2 && loopEdges1.Count == loopEdges2.Count)
                {
                    //make sure the two loops do not share any edges
                    bool problemFree = true;
                    foreach (UVEdge uvEdgeLoop1 in loopEdges1)
                    {
                        // Loops that share an edge are rejected, since welding one onto itself
                        // makes no sense.
                        if (loopEdges2.Contains(uvEdgeLoop1))
                        {
                            problemFree = false;
                            break;
                        }
                    }

                    if (problemFree)
                    {
                        //we need to match up polygon vertex chains between loops
                        bool isLoop1NonClosed;
                        UVEdge.RetriveOrderedVertices(loopEdges1, out loopVerts1, out isLoop1NonClosed);
                        
                        bool isLoop2NonClosed;
                        UVEdge.RetriveOrderedVertices(loopEdges2, out loopVerts2, out isLoop2NonClosed);

                        // Vertex counts and open/closed state must agree. If they do not,
                        // loopVerts stay at whatever the retrieval returned, and the final block
                        // may still run on them.
                        if (loopVerts1.Count == loopVerts2.Count && isLoop1NonClosed == isLoop2NonClosed)
                        {
                            //we are alerting if the two loops were wellformed edge chains. We may still need to make sure that we do
                            //not have just one face selected here. We need to try and determine what was built. In some cases we have 
                            //edges next to each other (face on the outside of the polygon, so all the edge info should be the same, but the items
                            //selected should not be reversed like the other cases are
                            if (false == isLoop1NonClosed && false == isLoop2NonClosed)
                            {
                                bool matchedEdgeLoop = false;

                                //we could be matching the entire order, in which case the two loops happened to be in matching directions and this covers that case outright
                                bool isMatch = true;
                                for (int i = 0; i < loopVerts1.Count; i++)
                                {
                                    UVVertex uv1 = (UVVertex)loopVerts1[i];
                                    UVVertex uv2 = (UVVertex)loopVerts2[i];

                                    if (uv1.vertex != uv2.vertex)
                                    {
                                        isMatch = false;
                                        break;
                                    }
                                }

                                if (isMatch)
                                    matchedEdgeLoop = true;
                                else
                                {
                                    //OK - compare one loop in normal order with the other in reverse order
                                    isMatch = true;
                                    for (int i = 0; i < loopVerts1.Count; i++)
                                    {
                                        UVVertex uv1 = (UVVertex)loopVerts1[i];
                                        UVVertex uv2 = (UVVertex)loopVerts2[loopVerts2.Count - 1 - i];

                                        if (uv1.vertex != uv2.vertex)
                                        {
                                            isMatch = false;
                                            break;
                                        }
                                    }

                                    if (isMatch)
                                    {
                                        matchedEdgeLoop = true;

                                        //this is extremely important, if we get a match in reverse order, we need to go to the input list and reverse useful info
                                        //so that subsequent algos can work correctly on the (now) matched loop info
                                        ArrayList allVerts = new ArrayList();
                                        for (int i = 0; i < loopVerts1.Count; i++)
                                            allVerts.Add(loopVerts1[loopVerts1.Count - 1 - i]);
                                        loopVerts1 = allVerts;

                                        ArrayList allEdges = new ArrayList();
                                        for (int i = 0; i < loopEdges1.Count; i++)
                                            allEdges.Add(loopEdges1[loopEdges1.Count - 1 - i]);
                                        loopEdges1 = allEdges;
                                    }
                                }

                                //This is case where one single face was selected, the loop matches will end up both being ordered correctly for the count
                                //but the start and end points will be wrong. We need to make sure that when we go to do the match up, the first part of the selection loop
                                //claws back from the beginning + the end of the selection loop claws back from the end and is a valid wire path
                                if (false == matchedEdgeLoop)
                                {
                                    UVVertex uvVert1First = (UVVertex)loopVerts1[0];
                                    UVVertex uvVert1Last = (UVVertex)loopVerts1[loopVerts1.Count - 1];
                                    UVVertex uvVert2First = (UVVertex)loopVerts2[0];
                                    UVVertex uvVert2Last = (UVVertex)loopVerts2[loopVerts2.Count - 1];

                                    Vector2 v1First = new Vector2(uvVert1First.vagu, uvVert1First.vagv);
                                    Vector2 v1Last = new Vector2(uvVert1Last.vagu, uvVert1Last.vagv);

                                    Vector2 v2First = new Vector2(uvVert2First.vagu, uvVert2First.vagv);
                                    Vector2 v2Last = new Vector2(uvVert2Last.vagu, uvVert2Last.vagv);

                                    // Sum of endpoint gaps for the same orientation. If crossing
                                    // the ends is shorter, loop 2 is flipped. Example: ends
                                    // (0,0),(1,0) against (1,0),(0,0) give 2 straight and 0
                                    // crossed, so the lists are reversed.
                                    float dist1 = (v1First - v2First).Length() + (v1Last - v2Last).Length();

                                    if ( ((v1First - v2Last).Length() + (v1Last - v2First).Length()) < dist1 )
                                    {
                                        //we need to reverse the second lists
                                        ArrayList allVerts = new ArrayList();
                                        for (int i = 0; i < loopVerts2.Count; i++)
                                            allVerts.Add(loopVerts2[loopVerts2.Count - 1 - i]);
                                        loopVerts2 = allVerts;

                                        ArrayList allEdges = new ArrayList();
                                        for (int i = 0; i < loopEdges2.Count; i++)
                                            allEdges.Add(loopEdges2[loopEdges2.Count - 1 - i]);
                                        // loopEdges2 is refilled in place instead of replaced,
                                        // unlike the vertex list.
                                        loopEdges2.Clear();

                                        foreach (UVEdge uvEdge in allEdges)
                                            loopEdges2.Add(uvEdge);
                                    }
                                }
                            }
                            else
                            {
                                //computing for open edge loops will result in filling multiple lists with info that matches up. The
                                //problem is that loop1 was grown off its initial edge introducing crossing loops, products that will confuse filled
                                //ordering. Essentially what we need to do is form a loop into a non wrapped space by either reordering after creating several versions
                                //and picking the one that made sense. This assumes that the edges are all in non wrapped ascending or descending order (non crossing)
                                float minDist = float.MaxValue;
                                ArrayList vertList = null;

                                //build an ascending list and store it. keep going until the first hit of matchin edges stops the process
                                for (int q = 0; q < 2; q++)
                                {
                                    //NOTE: at 0 the loop1 is always the best, since it already had edges generated in the right
                                    //direction
                                    ArrayList testAscending;
                                    if (q == 0)
                                        testAscending = loopVerts1;
                                    else
                                    {
                                        //Backwards! 2) completely reverse the array to see if we get a match in backwards indexing order
                                        testAscending = new ArrayList();
                                        for (int i = 0; i < loopVerts1.Count; i++)
                                            testAscending.Add(loopVerts1[loopVerts1.Count - 1 - i]);
                                    }

                                    //try every rotation of the list looking for an exact vertex match with loop 2
                                    for (int q2 = 0; q2 < testAscending.Count; q2++)
                                    {
                                        for (int i = 0; i < testAscending.Count; i++)
                                        {
                                            ArrayList shuffledListWrapToEnd = new ArrayList();
                                            for (int ii = 0; ii < testAscending.Count; ii++)
                                                shuffledListWrapToEnd.Add(testAscending[(ii + i) % testAscending.Count]);

                                            bool mappedIsAscending = true;
                                            for (int ii = 0; ii < shuffledListWrapToEnd.Count; ii++)
                                            {
                                                UVVertex uvVert1 = (UVVertex)shuffledListWrapToEnd[ii];
                                                UVVertex uvVert2 = (UVVertex)loopVerts2[ii];

                                                if (uvVert1.vertex != uvVert2.vertex)
                                                {
                                                    mappedIsAscending = false;
                                                    break;
                                                }
                                            }

                                            if (mappedIsAscending)
                                            {
                                                vertList = shuffledListWrapToEnd;

                                                //a candidate was found
                                                break;
                                            }
                                        }

                                        //a candidate match was found
                                        if (null != vertList)
                                            break;
                                    }

                                    //a candidate match was found
                                    if (null != vertList)
                                        break;
                                }

                                //If we make it here, we did not have a candidate, but we need to try and pick a decent one. The way we do this
                                //is to just try the closest possible alternative and compute the distance segment by segement. The one that ends
                                //up closer to the right overall point indices wins
                                if (null == vertList)
                                {
                                    for (int q = 0; q < 2; q++)
                                    {
                                        //NOTE: at 0 the loop1 is always the best, since it already had edges generated in the right
                                        //direction
                                        ArrayList testAscending;
                                        if (q == 0)
                                            testAscending = loopVerts1;
                                        else
                                        {
                                            testAscending = new ArrayList();
                                            for (int i = 0; i < loopVerts1.Count; i++)
                                                testAscending.Add(loopVerts1[loopVerts1.Count - 1 - i]);
                                        }

                                        for (int q2 = 0; q2 < testAscending.Count; q2++)
                                        {
                                            for (int i = 0; i < testAscending.Count; i++)
                                            {
                                                ArrayList shuffledListWrapToEnd = new ArrayList();
                                                for (int ii = 0; ii < testAscending.Count; ii++)
                                                    shuffledListWrapToEnd.Add(testAscending[(ii + i) % testAscending.Count]);

                                                float currentDist = 0;
                                                for (int ii = 0; ii < shuffledListWrapToEnd.Count; ii++)
                                                {
                                                    UVVertex uvVert1 = (UVVertex)shuffledListWrapToEnd[ii];
                                                    UVVertex uvVert2 = (UVVertex)loopVerts2[ii];

                                                    Vector2 vec1 = new Vector2(uvVert1.vagu, uvVert1.vagv);
                                                    Vector2 vec2 = new Vector2(uvVert2.vagu, uvVert2.vagv);

                                                    currentDist += (vec2 - vec1).Length();
                                                }

                                                if (minDist > currentDist)
                                                {
                                                    minDist = currentDist;

                                                    //and store away the list - but it is not the definitive final answer
                                                    vertList = shuffledListWrapToEnd;
                                                }
                                            }
                                        }
                                    }
                                }

                                //now use whatever we have, convert the vertex ordered wire into an edge ordered wire
                                //the other edge should match up at best possible completion
                                loopVerts1 = vertList;

                                // Rebuilds loop 1's edges in the new vertex order, including the
                                // wrap edge from the last vertex to the first. If any consecutive
                                // pair has no edge, both vertex outputs are nulled to signal
                                // failure.
                                ArrayList newOrdering = new ArrayList();
                                for (int i = 0; i < loopVerts1.Count; i++)
                                {
                                    UVVertex vert1 = (UVVertex)loopVerts1[i];
                                    UVVertex vert2 = (UVVertex)loopVerts1[(i + 1) % loopVerts1.Count];

                                    bool foundEdge = false;
                                    foreach (UVEdge uvEdgeLoop1 in loopEdges1)
                                    {
                                        if ((uvEdgeLoop1.vertA == vert1 && uvEdgeLoop1.vertB == vert2) ||
                                            (uvEdgeLoop1.vertA == vert2 && uvEdgeLoop1.vertB == vert1))
                                        {
                                            foundEdge = true;
                                            newOrdering.Add(uvEdgeLoop1);
                                            break;
                                        }
                                    }

                                    if (false == foundEdge)
                                    {
                                        //NOTE: null all returned values to denote that we could not apply symmetry across the
                                        //polygons
                                        loopVerts1 = null;
                                        loopVerts2 = null;

                                        return;
                                    }
                                }

                                
                                loopEdges1.Clear();
                                foreach (UVEdge uvEdge in newOrdering )
                                    loopEdges1.Add(uvEdge);

                                //done
                            }
                        }
                    }

                    //this means the vert list is not empty
                    if (null != loopVerts1 && null != loopVerts2 )
                    {
                        bool win = true;

                        //This is an important step. If the edges are symmetric across two polygons, two selection
                        //loops will have been found. Only one of them will be the correct loop between the mouse up edge and
                        //the mouse down edge (clicked edge). The correct loop is the one where the clicked edge is not a vert in the edge loop. We 
                        //need to retrive that one for the actual weld operation
                        if (false == edge2.selected)
                        {
                            bool isEdge2OneOfVerts = loopVerts1.Count == loopVerts2.Count;
                            // No break: the whole list is walked, but any mismatch clears the
                            // flag.
                            for (int i = 0; i < loopVerts1.Count && i < loopVerts2.Count; i++)
                            {
                                UVVertex uvVert1 = (UVVertex)loopVerts1[i];
                                UVVertex uvVert2 = (UVVertex)loopVerts2[i];

                                if (uvVert1.vertex != uvVert2.vertex)
                                {
                                    isEdge2OneOfVerts = false;
                                }
                            }

                            if (isEdge2OneOfVerts)
                            {

                                //at this point we only have a match if both chains end up being the same edges - which is the only way this can happen
                                foreach (UVEdge uvEdge in island1.uvEdges)
                                    uvEdge.generalFlag = false;

                                foreach (UVEdge uvEdge in island2.uvEdges)
                                    uvEdge.generalFlag = false;

                                foreach (UVEdge uvEdge in loopEdges1)
                                    uvEdge.generalFlag = true;

                                foreach (UVEdge uvEdge in loopEdges2)
                                    uvEdge.generalFlag = true;

                                //find all edge loops
                                while (true)
                                {
                                    UVEdge uvEdgeLoop = null;
                                    foreach (UVEdge uvEdgeCandidate in island1.uvEdges)
                                    {
                                        if (uvEdgeCandidate.generalFlag)
                                            continue;

                                        if (false == uvEdgeCandidate.selected)
                                            continue;

                                        // Only selected border edges start a new loop, meaning
                                        // those with a missing face on one side.
                                        if (null == uvEdgeCandidate.faceA || null == uvEdgeCandidate.faceB)
                                        {
                                            uvEdgeLoop = uvEdgeCandidate;
                                            break;
                                        }
                                    }

                                    // The loop ends when no unclaimed selected border edge is
                                    // left. Each candidate loop is flagged or rejected, so the
                                    // search always moves forward.
                                    if (null == uvEdgeLoop)
                                        break;

                                    ArrayList allEdges1 = UVUnwrapOp.UVIsland.GetEdgeSelectionLoop(uvEdgeLoop);
                                    // When this loop is rejected, the start edge is flagged so that
                                    // it is not picked again.
                                    if (null == allEdges1)
                                    {
                                        uvEdgeLoop.generalFlag = true;
                                        continue;
                                    }

                                    win = true;
                                    foreach (UVEdge uvEdge1 in allEdges1)
                                    {
                                        if (uvEdge1.generalFlag)
                                        {
                                            win = false;
                                            break;
                                        }
                                    }

                                    if (false == win)
                                    {
                                        uvEdgeLoop.generalFlag = true;
                                        continue;
                                    }

                                    foreach (UVEdge uvEdge1 in allEdges1)
                                        uvEdge1.generalFlag = true;

                                    UVEdge closestEdge1 = null;
                                    foreach (UVEdge uvEdgeCandidate in island2.uvEdges)
                                    {
                                        // The counterpart in island2 is the first edge that shares
                                        // the same polygon edge.
                                        if (uvEdgeCandidate.polyEdge == uvEdgeLoop.polyEdge)
                                        {
                                            closestEdge1 = uvEdgeCandidate;
                                            break;
                                        }
                                    }

                                    if (null != closestEdge1)
                                    {
                                        //guard condition - if we have found an edge that was not in the first mesh, bail out
                                        //we want to make sure we are only growing loops on both meshes
                                        ArrayList allEdges2;
                                        if ( allEdges1.Count == 1 )
                                        {
                                            allEdges2 = new ArrayList();
                                            allEdges2.Add(closestEdge1);
                                        }
                                        else
                                            allEdges2 = UVUnwrapOp.UVIsland.GetEdgeSelectionLoop(closestEdge1, uvEdgeLoop, allEdges1);
                                        
                                        if (null == allEdges2)
                                            continue;

                                        win = true;
                                        foreach (UVEdge uvEdge2 in allEdges2)
                                        {
                                            if (uvEdge2.generalFlag)
                                            {
                                                win = false;
                                                break;
                                            }
                                        }

                                        if (false == win)
                                        {
                                            continue;
                                        }

                                        foreach (UVEdge uvEdge1 in allEdges2)
                                        {
                                            uvEdge1.generalFlag = true;
                                        }

                                        //we only want to add loop edges correctly
                                        if (loopEdges1.Count == loopEdges2.Count)
                                        {
                                            bool allEdges1IsFolded, allEdges2IsFolded;
                                            ArrayList selectionLoopVerts1;
                                            UVEdge.RetriveOrderedVertices(allEdges1, out selectionLoopVerts1, out allEdges1IsFolded);
                                            ArrayList selectionLoopVerts2;
                                            UVEdge.RetriveOrderedVertices(allEdges2, out selectionLoopVerts2, out allEdges2IsFolded);

                                            if (selectionLoopVerts1.Count == selectionLoopVerts2.Count)
                                            {
                                                //check u/v order in regards to vertex order
                                                if (false == allEdges1IsFolded && false == allEdges2IsFolded)
                                                {
                                                    // A loop pair is kept only when both are open and
                                                    // their vertices match in order or reversed. A
                                                    // reversed match is stored flipped so the indices
                                                    // line up.
                                                    bool winner = true;
                                                    for (int i = 0; i < selectionLoopVerts1.Count; i++)
                                                    {
                                                        UVVertex uvVert1 = (UVVertex)selectionLoopVerts1[i];
                                                        UVVertex uvVert2 = (UVVertex)selectionLoopVerts2[i];

                                                        if (uvVert1.vertex != uvVert2.vertex)
                                                        {
                                                            winner = false;
                                                            break;
                                                        }
                                                    }

                                                    if (winner)
                                                    {
                                                        arLoopEdges1.Add(allEdges1);
                                                        arLoopEdges2.Add(allEdges2);
                                                        arLoopVerts1.Add(selectionLoopVerts1);
                                                        arLoopVerts2.Add(selectionLoopVerts2);
                                                    }
                                                    else
                                                    {
                                                        winner = true;
                                                        for (int i = 0; i < selectionLoopVerts1.Count; i++)
                                                        {
                                                            UVVertex uvVert1 = (UVVertex)selectionLoopVerts1[i];
                                                            UVVertex uvVert2 = (UVVertex)selectionLoopVerts2[selectionLoopVerts2.Count - 1 - i];

                                                            if (uvVert1.vertex != uvVert2.vertex)
                                                            {
                                                                winner = false;
                                                                break;
                                                            }
                                                        }

                                                        if (winner)
                                                        {
                                                            //copy back into allEdges2
                                                            ArrayList tempVar = new ArrayList();
                                                            for (int i = 0; i < allEdges2.Count; i++)
                                                                tempVar.Add(allEdges2[allEdges2.Count - 1 - i]);
                                                            ArrayList tempVar2 = new ArrayList();
                                                            for (int i = 0; i < selectionLoopVerts2.Count; i++)
                                                                tempVar2.Add(selectionLoopVerts2[selectionLoopVerts2.Count - 1 - i]);

                                                            arLoopEdges1.Add(allEdges1);
                                                            arLoopEdges2.Add(tempVar);
                                                            arLoopVerts1.Add(selectionLoopVerts1);
                                                            arLoopVerts2.Add(tempVar2);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
}

#endregion
