/*
 * Runs the UV unwrap commands that unfold patches of a mesh, keep one unfolded patch for the pelt
 * commands, and project UVs from a sphere, cylinder or box mapping object. Unfold gathers the
 * polygons to work on and passes them to BuildUnfoldGroups. BuildUnfoldGroups floods them into
 * groups across edges that are not UV pelt edges and unfolds each group. For pelt it keeps a
 * single group in peltUnfoldGroups, and PeltPull, PeltRelax, PeltRelaxEdge and PeltRelease only
 * iterate on that list, so they do nothing while it is null. Mesh changes sit inside temporary
 * undo keys, which are confirmed on success and recovered when an exception is caught.
 * CreatePlanarMap sends the planar style to MakeTextureGroup and the other styles to
 * CreateUVMapFromUVObject, which casts rays against mappingCharacter.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using SlimDX;
using Matrix = SlimDX.Matrix;
using Direct3D = SlimDX.Direct3D9;


namespace LanlaNor.AnimationDesign
{
    //----------------------------------------------------------------------------------------------------
    //  UVUnwrapOp
    //----------------------------------------------------------------------------------------------------
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        //---------------------------------------------------------------------------------------------------
        private void CollectTextureGroupingInfo()
        {
        }
        //---------------------------------------------------------------------------------------------------
        private void UpdateTextureGroupList(string nameToSelect)
        {
        }

        //---------------------------------------------------------------------------------------------------
        private void OnMappingStyleChanged(bool controlFocused)
        {
            // The cursor, seam building, hovered and selected items, pelt groups and mapping
            // object are all cleared first, so nothing from the previous mapping style carries
            // into the new one.
            this.modelDesigner.graphicWindow.ResetCursor();
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.BuildingSeams = false;
            selectedVertex = null;
            underCursorVertex = null;
            underCursorEdge = null;
            peltUnfoldGroups = null;
            mappingCharacter = null;

            // A new mapping object is built only while the control has focus. When no style box is
            // checked, mappingCharacter stays null, and CreatePlanarMap then does nothing for
            // non-planar styles.
            if (controlFocused)
            {
                if (this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxPlanar.Checked)
                {
                    SetTextureGroupName();
                    BuildMappingPlane();
                }
                else if (this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxSphere.Checked ||
                    this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxCylinder.Checked ||
                    this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxBox.Checked)
                {
                    // The character is posed before it is stored, so this path only ever sets
                    // mappingCharacter to a posed object.
                    CharacterHolder character = CreateCharacter();
                    this.PoseMappingCharacter(character);
                    mappingCharacter = character;
                }
            }

            // Raising selectionChanged before UpdateAllViews makes the views redraw with the
            // cleared state.
            this.modelDesigner.changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        //---------------------------------------------------------------------------------------------------
        private void OnSeamBuildingModeChanged()
        {
            // Each component's character holder is flagged as selection-changed, so the UV window
            // redraws even though the selection itself did not change.
            if ((uvUnwrapForm != null) && (uvUnwrapForm.HasContents))
            {
                // Fake the "change flags" to drive a refresh of the character window.
                foreach (Component component in uvUnwrapForm.components)
                {
                    component.characterHolder.selectionChanged = true;
                }
            }

            // The selected vertex is dropped whenever seam building mode toggles, so an old pick
            // never carries across modes.
            selectedVertex = null;
            this.modelDesigner.changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        //---------------------------------------------------------------------------------------------------
        private void SelectPolygonsByTextureGroupName(string textureGroupName)
        {
        }

        //---------------------------------------------------------------------------------------------------
        private void OnTextureGroupNameChanged(string oldName, string newName)
        {
        }

        //---------------------------------------------------------------------------------------------------
        private void ResetMappingObject()
        {
            // Only the sphere, cylinder and box styles have a mapping object to rebuild. The
            // planar style is left untouched here.
            if (this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxSphere.Checked ||
                this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxCylinder.Checked ||
                this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxBox.Checked)
            {
                CharacterHolder character = CreateCharacter();
                this.PoseMappingCharacter(character);

                // The old character and its info are cleared before the fresh object is stored.
                // mappingCharacterInfo stays null afterwards.
                mappingCharacter = null;
                mappingCharacterInfo = null;
                mappingCharacter = character;
            }
        }

        //---------------------------------------------------------------------------------------------------
        private void Unfold()
        {
            // The defaults are: confirm the undo key, ignore existing UVs, honour the polygon
            // selection, allow UV changes and allow hole filling.
            Unfold(true, false, true, true, true);
        }

        //---------------------------------------------------------------------------------------------------
        private bool Unfold(bool canConfirmKey, bool useExistingUVs, bool usePolygonSelection, bool canChangeUV, bool canFillHole)
        {
            // The result stays false when the UI is blocked, the UV form has no contents or no
            // polygons are found. It becomes true only when the undo-wrapped block finishes
            // without an exception.
            bool success = false;

            if (this.modelDesigner.UIProcessBlocked == true)
                return success;

            MakeSureUVFormIsGood();

            // Seam building is switched off for the whole operation. The earlier value is kept so
            // that an empty selection can still turn the pelt edge selection into seams.
            bool buildingSeams = BuildingSeams;
            BuildingSeams = false;

            if ((uvUnwrapForm != null) && (uvUnwrapForm.HasContents))
            {
                uvUnwrapForm.overlappingVerts.Clear();
                ArrayList selectedPolys = new ArrayList();
                if (usePolygonSelection)
                {
                    // The polygon selection is read only in polygon, edge or vertex object mode.
                    // In any other mode selectedPolys stays empty and the island fallback below
                    // runs.
                    if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon ||
                        modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge ||
                        modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
                    {
                        foreach (Component component in uvUnwrapForm.components)
                        {
                            foreach (Polygon poly in component.ar_Polys)
                            {
                                if (poly.selected == true)
                                    selectedPolys.Add(poly);
                            }
                        }
                    }
                }

                // Fallback: generalFlag is cleared on every UV vertex and then set on the selected
                // ones. Each island holding at least one flagged vertex gives all of its polygons.
                // For example, one selected UV vertex in a 12-polygon island adds all 12 polygons.
                // usePolygonSelection becomes false so the flood fill is not limited to selected
                // polygons.
                if (selectedPolys.Count == 0 && usePolygonSelection)
                {
                    usePolygonSelection = false;
                    foreach (UVVertex uvVertex in uvUnwrapForm.uvVerticesInternal)
                    {
                        uvVertex.generalFlag = false;
                    }

                    foreach (UVVertex uvVertex in uvUnwrapForm.selectedUVVerticesInternal)
                    {
                        uvVertex.generalFlag = true;
                    }

                    ArrayList selectedIslands = new ArrayList();
                    foreach (UVIsland uvIsland in uvUnwrapForm.uvIslands)
                    {
                        bool hasVertice = false;
                        foreach (UVVertex uvVertex in uvIsland.uvVertices)
                        {
                            if (uvVertex.generalFlag == true)
                            {
                                hasVertice = true;
                                break;
                            }
                        }
                        if (hasVertice == true)
                            selectedIslands.Add(uvIsland);
                    }

                    foreach (UVIsland uvIsland in selectedIslands)
                    {
                        foreach (UVPoly uvPoly in uvIsland.uvPolys)
                        {
                            selectedPolys.Add(uvPoly.poly);
                        }
                    }
                }

                // Even with nothing to unfold, seam building that was on before the call still
                // converts the pelt edge selection into seams.
                if (selectedPolys.Count == 0)
                {
                    modelDesigner.graphicWindow.myMessageBox.Show("No suitable selection found for the operation.", "",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    if (buildingSeams == true)
                        ConvertPeltEdgeSelectionToUVSeams();
                }
                else
                {
                    // The cursor is stored here and restored after all updates near the end of
                    // this branch.
                    Cursor currentCursor = modelDesigner.mainForm.Cursor;
                    modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                    // The temporary undo key opens before any face or mesh change. It is confirmed
                    // only when canConfirmKey is true; otherwise the caller has to settle it. An
                    // exception recovers the key and drops the pelt groups.
                    modelDesigner.undoRedoManager.CreateTemperaryTextureGroupKey("UV unfold", null, null);
                    try
                    {
                        foreach (Component component in uvUnwrapForm.components)
                        {
                            // Face data is built for every component before grouping, and it is
                            // removed again per component after unfolding.
                            Util.BuildFaces(component, false);
                        }

                        BuildUnfoldGroups(selectedPolys, true, useExistingUVs, usePolygonSelection, canChangeUV, canFillHole);

                        // The mesh update loop below runs over this copy of
                        // uvUnwrapForm.components rather than over the form's own collection.
                        ArrayList components = new ArrayList();
                        foreach (Component component in uvUnwrapForm.components)
                        {
                            components.Add(component);
                        }
                        foreach (Component component in components)
                        {
                            Util.RemoveFaceInfoData(component);
                            // The flag is raised during the mesh updates and cleared after the
                            // try/catch, so both success and failure leave it false.
                            peltFunctionEnabledCannotBeChanged = true;

                            // Keep the custom normals before the mesh update and apply them again afterwards.
                            System.Collections.ArrayList normals = component.RetrieveNormals();
                            // UpdateMesh sits between RetrieveNormals and ApplyNormals, so the
                            // mesh is rebuilt with the new UVs and then gets its kept normals
                            // back.
                            component.UpdateMesh();

                            component.ApplyNormals(normals);
                        }

                        if (canConfirmKey == true)
                            modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                        success = true;

                    }
                    catch (Exception exc)
                    {
                        if (AbstractGraphicWindow.DebugingStatic == true)
                            MessageBox.Show(exc.ToString());

                        modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        peltUnfoldGroups = null;
                    }

                    peltFunctionEnabledCannotBeChanged = false;
                    modelDesigner.graphicWindow.UpdateAllViews();

                    // Save "locked" and "break" states if the uvVertices list was initialized before mouse down.  These states are used by "pelt" function.
                    bool[] states = null;
                    // Only the locked flag is copied, one bool per UV vertex index. If BuildItems
                    // changes the vertex count, the saved flags are thrown away and the rebuilt
                    // vertices keep their own values.
                    if (uvUnwrapForm.uvVerticesInternal != null)
                    {
                        states = new bool[uvUnwrapForm.uvVerticesInternal.Count];
                        for (int i = 0; i < states.Length; i++)
                            states[i] = ((UVVertex)uvUnwrapForm.uvVerticesInternal[i]).locked;
                    }

                    uvUnwrapForm.BuildItems();

                    // Restore "locked" and "break" states if the uvVertices array size is the same.  These states are used by "pelt" function.
                    if (states != null && uvUnwrapForm.uvVerticesInternal != null)
                    {
                        if (states.Length == uvUnwrapForm.uvVerticesInternal.Count)
                        {
                            // Updating the uvVertices is based on the original order of polygons for different components.
                            // Doing unfolding will change the order because of neighbor search.
                            for (int i = 0; i < states.Length; i++)
                                ((UVVertex)uvUnwrapForm.uvVerticesInternal[i]).locked = states[i];
                        }
                    }

                    // The table maps each mesh vertex to every UV vertex built for it; a vertex
                    // split across a seam gets several entries. Each kept pelt group uses it to
                    // relink its vertex infos to the UV vertices BuildItems just rebuilt. The
                    // table is cleared after linking.
                    if (peltUnfoldGroups != null && peltUnfoldGroups.Count > 0)
                    {
                        Hashtable vert2UVVerts = new Hashtable();
                        foreach (UVVertex uvVertex in uvUnwrapForm.uvVerticesInternal)
                        {
                            ArrayList uvVertexList = (ArrayList)vert2UVVerts[uvVertex.vertex];
                            if (uvVertexList == null)
                            {
                                uvVertexList = new ArrayList();
                                vert2UVVerts[uvVertex.vertex] = uvVertexList;
                            }
                            uvVertexList.Add(uvVertex);
                        }

                        foreach (UnfoldGroup unfoldGroup in peltUnfoldGroups)
                        {
                            unfoldGroup.LinkUVVertexToVertexInfo(vert2UVVerts);
                        }

                        vert2UVVerts.Clear();
                    }

                    UpdateItems();
                    CollectTextureGroupingInfo();
                    UpdateTextureGroupList(String.Empty);

                    // The UV mappings are pushed to the mesh only after the items and texture
                    // group lists have been refreshed.
                    uvUnwrapForm.UpdateMeshUVMappings();
                    modelDesigner.mainForm.Cursor = currentCursor;
                }
            }
            return success;
        }

        //---------------------------------------------------------------------------------------------------
        private void SimpleRelax()
        {
            QuickUnwrap(true, false);
        }

        //---------------------------------------------------------------------------------------------------
        private void SimpleUnfold()
        {
            QuickUnwrap(false, false);
        }

        //---------------------------------------------------------------------------------------------------
        private void PeltPull(int loop, float weight)
        {
            // In this short form an undo key is created, processPos is -1, no iteration form is
            // given, and the cancelled result is discarded.
            bool cancelled = false;
            PeltPull(loop, weight, true, -1.0f, ref cancelled, null);
        }

        //---------------------------------------------------------------------------------------------------
        private void PeltPull(int loop, float weight, bool canCreateKey, float processPos, ref bool cancelled, ModelDesigner.IterationForm iterationForm)
        {
            // A blocked UI skips the whole pull. IsInDirectDrawMode stays true for the duration
            // and is reset after the catch, so an exception does not leave it set.
            if (this.modelDesigner.UIProcessBlocked == true)
                return;

            IsInDirectDrawMode = true;
            try
            {
                MakeSureUVFormIsGood();

                // A null peltUnfoldGroups means no pelt unfold is current, for example after a
                // style change or a failed unfold, and the pull does nothing.
                if (peltUnfoldGroups != null)
                {
                    foreach (UnfoldGroup unfoldGroup in peltUnfoldGroups)
                    {
                        // The same cancelled flag, passed by reference, is shared by every group
                        // in turn.
                        unfoldGroup.PeltPull(loop, weight, canCreateKey, processPos, ref cancelled, iterationForm);
                    }

                    uvUnwrapForm.UpdateVertexWindowPosition();

                    // The UV window is fully redrawn only in pelt mode. Vertex window positions
                    // are updated either way.
                    if (IsInPeltMode == true)
                    {
                        uvUnwrapForm.FullRender();
                    }
                }

            }
            catch (Exception exc)
            {
                if (AbstractGraphicWindow.DebugingStatic == true)
                    MessageBox.Show(exc.ToString());
            }

            IsInDirectDrawMode = false;
        }

        //---------------------------------------------------------------------------------------------------
        private void PeltRelax(int loop, float weight)
        {
            // In this short form an undo key is created, processPos is -1, no iteration form is
            // given, and both the cancelled flag and the result are discarded.
            bool cancelled = false;
            PeltRelax(loop, weight, true, -1.0f, ref cancelled, null);
        }

        //---------------------------------------------------------------------------------------------------
        private bool PeltRelax(int loop, float weight, bool canCreateKey, float processPos, ref bool cancelled, ModelDesigner.IterationForm iterationForm)
        {
            // A blocked UI returns true, and so does a null group list, so a caller looping until
            // all targets are reached stops at once.
            if (this.modelDesigner.UIProcessBlocked == true)
                return true;

            bool allTargetReached = true;
            IsInDirectDrawMode = true;
            try
            {
                MakeSureUVFormIsGood();

                if (peltUnfoldGroups != null)
                {
                    foreach (UnfoldGroup unfoldGroup in peltUnfoldGroups)
                    {
                        unfoldGroup.PeltRelaxAngle(loop, weight, canCreateKey, processPos, ref cancelled, iterationForm);
                        // A single group that has not reached its angle target makes the whole
                        // result false.
                        if (unfoldGroup.PeltRelaxAngle_OK == false)
                            allTargetReached = false;
                    }

                    uvUnwrapForm.UpdateVertexWindowPosition();
                }

            }
            catch (Exception exc)
            {
                // The exception is swallowed and shown only in debug mode; the result keeps
                // whatever value it had when the exception occurred.
                if (AbstractGraphicWindow.DebugingStatic == true)
                    MessageBox.Show(exc.ToString());
            }

            IsInDirectDrawMode = false;
            return allTargetReached;
        }

        //---------------------------------------------------------------------------------------------------
        private void PeltRelaxEdge(int loop, float weight)
        {
            // In this short form an undo key is created for the edge relax.
            PeltRelaxEdge(loop, weight, true);
        }

        //---------------------------------------------------------------------------------------------------
        private void PeltRelaxEdge(int loop, float weight, bool canCreateKey)
        {
            if (this.modelDesigner.UIProcessBlocked == true)
                return;

            // The edge relax, unlike pull, always redraws the UV window fully and pushes the new
            // UVs to the mesh.
            IsInDirectDrawMode = true;
            try
            {
                MakeSureUVFormIsGood();

                if (peltUnfoldGroups != null)
                {
                    foreach (UnfoldGroup unfoldGroup in peltUnfoldGroups)
                    {
                        unfoldGroup.PeltRelaxEdge(loop, weight, canCreateKey);
                    }

                    uvUnwrapForm.FullRender();
                    uvUnwrapForm.UpdateMeshUVMappings(); 

                }

            }
            catch (Exception exc)
            {
                if (AbstractGraphicWindow.DebugingStatic == true)
                    MessageBox.Show(exc.ToString());
            }

            IsInDirectDrawMode = false;
        }

        //---------------------------------------------------------------------------------------------------
        private void PeltRelease(int loop, float weight)
        {
            // In this short form an undo key is created for the release.
            PeltRelease(loop, weight, true);
        }

        //---------------------------------------------------------------------------------------------------
        private void PeltRelease(int loop, float weight, bool canCreateKey)
        {
            if (this.modelDesigner.UIProcessBlocked == true)
                return;

            // Release follows the same pattern as the edge relax: it iterates each group, redraws
            // fully, pushes UVs to the mesh, and swallows exceptions outside debug mode.
            IsInDirectDrawMode = true;
            try
            {
                MakeSureUVFormIsGood();

                if (peltUnfoldGroups != null)
                {
                    foreach (UnfoldGroup unfoldGroup in peltUnfoldGroups)
                    {
                        unfoldGroup.PeltRelease(loop, weight, canCreateKey);
                    }

                    uvUnwrapForm.FullRender();
                    uvUnwrapForm.UpdateMeshUVMappings(); 
                }

            }
            catch (Exception exc)
            {
                if (AbstractGraphicWindow.DebugingStatic == true)
                    MessageBox.Show(exc.ToString());
            }

            IsInDirectDrawMode = false;
        }

        //---------------------------------------------------------------------------------------------------
        private bool BuildUnfoldGroups(ArrayList selectedPolys, bool forPelt, bool useExistingUVs, bool usePolygonSelection, bool canChangeUV, bool canFillHole)
        {
            bool rval = false;

            // generalFlag marks the polygons that are still waiting to join a group. The flood
            // fill clears it as polygons are taken, so each polygon joins at most one group.
            foreach (Polygon poly in selectedPolys)
            {
                poly.generalFlag = true;
            }

            // The group list is replaced outright, so groups from an earlier call are dropped.
            peltUnfoldGroups = new ArrayList();
            foreach (Polygon poly in selectedPolys)
            {
                // Breadth-first flood fill. Each pass moves the current frontier into
                // allAddedPolys and clears their flags. It then collects neighbours across edges
                // that are not UV pelt edges whose generalFlag is still set and, when
                // usePolygonSelection is true, that are also selected.
                if (poly.generalFlag == true)
                {
                    ArrayList allAddedPolys = new ArrayList();
                    ArrayList newAddedPolysByLayers = new ArrayList();
                    ArrayList addedPolys = new ArrayList();
                    addedPolys.Add(poly);
                    Component component = (Component)poly.component;
                    while (addedPolys.Count > 0)
                    {
                        foreach (Polygon polygon in addedPolys)
                        {
                            allAddedPolys.Add(polygon);
                            polygon.generalFlag = false;
                        }

                        newAddedPolysByLayers.Clear();
                        foreach (Polygon polygon in addedPolys)
                        {
                            ArrayList newAddedPolys = new ArrayList();
                            foreach (Edge edge in polygon.GetEdgeArray())
                            {
                                if (component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isUVPeltEdge == false)
                                {
                                    Polygon nextPoly = null;
                                    // The neighbour is whichever of the edge's two polygons is not
                                    // the current one. A null neighbour is an open border and is
                                    // skipped.
                                    if (edge.GetPolyA() != polygon)
                                        nextPoly = (Polygon)edge.GetPolyA();
                                    else
                                        nextPoly = (Polygon)edge.GetPolyB();

                                    if (nextPoly != null && nextPoly.generalFlag == true)
                                    {
                                        if (nextPoly.selected == true || usePolygonSelection == false)
                                            newAddedPolys.Add(nextPoly);
                                    }
                                }
                            }
                            if (newAddedPolys.Count > 0)
                                newAddedPolysByLayers.Add(newAddedPolys);
                        }

                        // A polygon beside two frontier polygons appears in two layer lists.
                        // Setting generalFlag1 on all entries and then taking each polygon only
                        // while its flag is still set adds it to the next frontier once. For
                        // example, P beside frontier polygons A and B is listed twice but added
                        // once.
                        addedPolys.Clear();
                        foreach (ArrayList polygonArrayList in newAddedPolysByLayers)
                        {
                            foreach (Polygon polygon in polygonArrayList)
                            {
                                polygon.generalFlag1 = true;
                            }
                        }

                        foreach (ArrayList polygonArrayList in newAddedPolysByLayers)
                        {
                            foreach (Polygon polygon in polygonArrayList)
                            {
                                if (polygon.generalFlag1 == true)
                                {
                                    addedPolys.Add(polygon);
                                    polygon.generalFlag1 = false;
                                }
                            }
                        }
                    }

                    // The group's component comes from its first polygon. The fill never leaves
                    // one component's edges, so every polygon in the group shares that component.
                    peltUnfoldGroups.Add(new UnfoldGroup(this, (Component)((Polygon)allAddedPolys[0]).component, allAddedPolys, forPelt, canChangeUV));
                }
            }

            // IsInDirectDrawMode is set by the pelt commands above. When it is true, several
            // groups are accepted and unfolded without the one-island message.
            bool firstPeltUnfolding = IsInDirectDrawMode;

            // The error is only shown; processing continues, and the pelt-only steps below then
            // skip unfolding for the several groups.
            if (forPelt == true && peltUnfoldGroups.Count > 1 && firstPeltUnfolding == false)
            {
                if (usePolygonSelection)
                    modelDesigner.graphicWindow.myMessageBox.Show("The polygon selection is invalid. This operation can only be performed if polygon selection is within one uv seam patch area.",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    modelDesigner.graphicWindow.myMessageBox.Show("This operation can only be performed with 1 uv island.",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (peltUnfoldGroups.Count == 0)
            {
                modelDesigner.graphicWindow.myMessageBox.Show("No suitable selection found for this operation.",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // rval turns true as soon as any group builds its attaching group, whether or not its
            // DoUnfold succeeds.
            foreach (UnfoldGroup peltUnfoldGroup in peltUnfoldGroups)
            {
                peltUnfoldGroup.BuildAttachingGroup(forPelt == true && useExistingUVs == true, true, canChangeUV, canFillHole);
                rval = true;

                // When using pelt, we want to avoid affecting any UV mappings, except for selected islands (eg selected
                // islands via modeling aid selection, but the polygon selection will do). Otherwise, we would live with 
                // having the unfolded UVs.
                if (forPelt == true)
                {
                    // For pelt, a group is unfolded only when it is the single group or a pelt
                    // command is running, and only if it has a main border.
                    if (peltUnfoldGroups.Count == 1 || firstPeltUnfolding == true)
                    {
                        if (peltUnfoldGroup.HasMainBorder == true)
                        {
                            if (peltUnfoldGroup.DoUnfold(forPelt, useExistingUVs) == true)
                                rval = true;
                        }
                        else
                            modelDesigner.graphicWindow.myMessageBox.Show("UV seams are not set up correctly.",
                                "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    if (peltUnfoldGroup.DoUnfold(forPelt, useExistingUVs) == true)
                        rval = true;
                }
            }

            // In quick unwrap mode the groups are rebuilt from the same component and polygons and
            // run a second time, with BuildAttachingGroup's second argument false.
            if (isInQuickUnwrapMode == true)
            {
                ArrayList tempUnfoldGroups = new ArrayList();
                foreach (UnfoldGroup peltUnfoldGroup in peltUnfoldGroups)
                {
                    tempUnfoldGroups.Add(new UnfoldGroup(this, peltUnfoldGroup.component, peltUnfoldGroup.polys, forPelt, canChangeUV));
                }
                peltUnfoldGroups = tempUnfoldGroups;

                foreach (UnfoldGroup peltUnfoldGroup in peltUnfoldGroups)
                {
                    peltUnfoldGroup.BuildAttachingGroup(forPelt == true && useExistingUVs == true, false, canChangeUV, canFillHole);
                    rval = true;

                    // When using pelt, we want to avoid affecting any UV mappings, except for selected islands (eg selected
                    // islands via modeling aid selection, but the polygon selection will do). Otherwise, we would live with 
                    // having the unfolded UVs.
                    if (forPelt == true)
                    {
                        if (peltUnfoldGroups.Count == 1 || firstPeltUnfolding == true)
                        {
                            if (peltUnfoldGroup.HasMainBorder == true)
                            {
                                if (peltUnfoldGroup.DoUnfold(forPelt, useExistingUVs) == true)
                                    rval = true;
                            }
                            else
                                modelDesigner.graphicWindow.myMessageBox.Show("UV seams are not set up correctly.",
                                    "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        if (peltUnfoldGroup.DoUnfold(forPelt, useExistingUVs) == true)
                            rval = true;
                    }
                }
            }

            // For non-pelt results each vertex's UVs are averaged, and the whole set is scaled so
            // its larger side spans 0.8, with the minimum corner at 0.1,0.1. Example: x from 2 to
            // 6 and y from 0 to 2 give ratio 0.8/4 = 0.2 and offset (0.1-0.4, 0.1-0) = (-0.3,
            // 0.1), so 6,2 maps to 0.9,0.5.
            if (rval == true && forPelt == false && canChangeUV == true)
            {
                float x0 = float.MaxValue, x1 = float.MinValue, y0 = float.MaxValue, y1 = float.MinValue;
                foreach (UnfoldGroup peltUnfoldGroup in peltUnfoldGroups)
                {
                    foreach (VertexInfo vertexInfo in peltUnfoldGroup.vertexInfos)
                    {
                        Vector2 uv = Vector2.Zero;
                        foreach (Vector2 arUV in vertexInfo.arUVs)
                        {
                            uv += arUV;
                        }
                        // A vertex with no UVs gives zero times infinity, which is NaN. The check
                        // below rejects it and its earlier vagu and vagv stay in place.
                        uv *= 1.0f / vertexInfo.arUVs.Count;
                        if (float.IsInfinity(uv.X) == false && float.IsNaN(uv.X) == false && float.IsInfinity(uv.Y) == false &&
                            float.IsNaN(uv.Y) == false)
                        {
                            vertexInfo.vagu = uv.X;
                            vertexInfo.vagv = uv.Y;
                        }
                        if (x0 > vertexInfo.vagu) x0 = vertexInfo.vagu;
                        if (x1 < vertexInfo.vagu) x1 = vertexInfo.vagu;
                        if (y0 > vertexInfo.vagv) y0 = vertexInfo.vagv;
                        if (y1 < vertexInfo.vagv) y1 = vertexInfo.vagv;
                    }
                }

                float s0 = Math.Max(0.0f, x1 - x0);
                float s1 = Math.Max(0.0f, y1 - y0);
                // A zero extent, or no vertices at all, makes the ratio infinite, so the rescale
                // is skipped and the averaged UVs are kept as they are.
                float ratio = 0.8f / Math.Max(s0, s1);

                if (float.IsInfinity(ratio) == false && float.IsNaN(ratio) == false)
                {
                    Vector2 offset = new Vector2(0.1f, 0.1f) - ratio * new Vector2(x0, y0);

                    foreach (UnfoldGroup peltUnfoldGroup in peltUnfoldGroups)
                    {
                        foreach (VertexInfo vertexInfo in peltUnfoldGroup.vertexInfos)
                        {
                            Vector2 uv = ratio * new Vector2(vertexInfo.vagu, vertexInfo.vagv);
                            if (float.IsInfinity(uv.X) == false && float.IsNaN(uv.X) == false && float.IsInfinity(uv.Y) == false &&
                                float.IsNaN(uv.Y) == false)
                            {
                                uv += offset;

                                if (float.IsInfinity(uv.X) == false && float.IsNaN(uv.X) == false && float.IsInfinity(uv.Y) == false &&
                                    float.IsNaN(uv.Y) == false)
                                {
                                    vertexInfo.vagu = uv.X;
                                    vertexInfo.vagv = uv.Y;
                                }
                            }
                        }
                    }
                }
            }

            // Groups without a main border are dropped here, whether or not they were unfolded.
            ArrayList mainGroupUnfoldGroupList = new ArrayList();
            foreach (UnfoldGroup unfoldGroup in peltUnfoldGroups)
            {
                if (unfoldGroup.HasMainBorder == true)
                    mainGroupUnfoldGroupList.Add(unfoldGroup);
            }
            peltUnfoldGroups = mainGroupUnfoldGroupList;

            // Only a pelt unfold leaves a group for the pelt commands: a single bordered group,
            // with pelt functions enabled and edge distortion computed. Every other outcome sets
            // peltUnfoldGroups to null.
            if (forPelt == true)
            {
                if ((peltUnfoldGroups.Count == 1 || firstPeltUnfolding == true) && ((UnfoldGroup)peltUnfoldGroups[0]).HasMainBorder == true)
                {
                    modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.EnableDisablePeltFuctions(true);
                    ((UnfoldGroup)peltUnfoldGroups[0]).ComputeEdgeDistortionInfo();
                }
                else
                {
                    peltUnfoldGroups = null;
                }
            }
            else
                peltUnfoldGroups = null;

            return rval;
        }

        //---------------------------------------------------------------------------------------------------
        private void GrowUnfoldGroup_GrowObselete(Polygon poly, ArrayList polys)
        {
            // This is a depth-first, recursive form of the flood fill. It uses the current
            // component's edge info and only enters selected polygons, so the recursion depth can
            // reach the number of polygons in the patch.
            polys.Add(poly);
            poly.generalFlag = false;
            foreach (Edge edge in poly.GetEdgeArray())
            {
                if (this.uvUnwrapForm.ComponentCurrent.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isUVPeltEdge == false)
                {
                    Polygon nextPoly = null;
                    if (edge.GetPolyA() != poly)
                        nextPoly = (Polygon)edge.GetPolyA();
                    else
                        nextPoly = (Polygon)edge.GetPolyB();

                    if (nextPoly != null && nextPoly.generalFlag == true && nextPoly.selected == true)
                    {
                        GrowUnfoldGroup_GrowObselete(nextPoly, polys);
                    }
                }
            }
        }

        //---------------------------------------------------------------------------------------------------
        public float GetMaximumEdgeOffset()
        {
            // Returns the largest offset over all pelt groups, or 0 when there are no groups or no
            // offset is positive.
            float edgeMaximumOffset = 0.0f;
            if (this.peltUnfoldGroups != null)
            {
                foreach (UnfoldGroup unfoldGroup in this.peltUnfoldGroups)
                {
                    float offset = unfoldGroup.GetMaximumEdgeOffset();
                    if (edgeMaximumOffset < offset)
                        edgeMaximumOffset = offset;
                }
            }
            return edgeMaximumOffset;
        }

        //---------------------------------------------------------------------------------------------------
        public void SelectMaterial(Component component, SkinMaterial skinMaterial)
        {
            // When there is no UV form, the call does nothing.
            if (this.uvUnwrapForm != null)
                this.uvUnwrapForm.SelectMaterial(component, skinMaterial);
        }

        //---------------------------------------------------------------------------------------------------
        private void CreateUVMapFromUVObject(Component c, ArrayList selectedPolys)
        {
            // This short form always uses projection, so it throws when no mapping object exists.
            CreateUVMapFromUVObject(c, selectedPolys, true);
        }

        //---------------------------------------------------------------------------------------------------
        private void CreateUVMapFromUVObject(Component c, ArrayList selectedPolys, bool useProjection)
        {
            // Projection needs a mapping object. The exception is caught by CreatePlanarMap, which
            // then recovers the undo key.
            if (useProjection == true && mappingCharacter == null)
                throw new Exception();

            // generalFlag is cleared on every vertex and then set on each corner of the selected
            // polygons. The vertices are collected in component order, so a shared corner is
            // listed once.
            ArrayList vertices = new ArrayList();
            foreach (Vertex vertex in c.ar_Vertexs)
            {
                vertex.generalFlag = false;
            }
            foreach (Polygon poly in selectedPolys)
            {
                foreach (Vertex vertex in poly.GetVertexArray())
                {
                    vertex.generalFlag = true;
                }
            }
            foreach (Vertex vertex in c.ar_Vertexs)
            {
                if (vertex.generalFlag == true)
                    vertices.Add(vertex);
            }

            Vector3 positionCenter = Vector3.Zero;
            Matrix matMapping = Matrix.Identity;
            Matrix matMappingInverse = Matrix.Identity;
            if (useProjection == true)
            {
                positionCenter = mappingCharacter.CharacterObject.Position;
                // The mapping object's transform comes from the first child of its root frame. Its
                // inverse brings world positions into that object's local space.
                matMapping = ((FrameDerived)((Direct3D.Frame)mappingCharacter.CharacterObject.frameRoot).FirstChild).CombinedTransformationMatrix;
                matMappingInverse = Matrix.Invert(matMapping);
            }

            foreach (Vertex vertex in vertices)
            {
                // The vertex's polygons across its smoothing groups are narrowed to the selected
                // ones. Only those polygons get the new UV.
                ArrayList arrayToUse = vertex.GetAllPolysFromSmoothGroups();
                ArrayList polysToUse = new ArrayList();
                foreach (Polygon poly in arrayToUse)
                {
                    if (selectedPolys.Contains(poly) == true)
                        polysToUse.Add(poly);
                }
                if (polysToUse.Count > 0)
                {
                    float u = 0.0f;
                    float v = 0.0f;
                    bool intersected = false;
                    if (useProjection == true)
                    {
                        // The ray runs in the mapping object's local frame, where its polygons
                        // lie, from its centre out through the vertex, so a vertex outside the
                        // object still meets it.
                        Vector3 rayStart = Vector3.Zero;
                        Vector3 localPosition = Vector3.TransformCoordinate(vertex.ComputeWorldPosition(), matMappingInverse);
                        // The sphere and box cast from the object's local origin. Any other
                        // checked style than the three here throws.
                        if (modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxSphere.Checked == true ||
                            modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxBox.Checked == true)
                        {
                        }
                        else if (modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxCylinder.Checked == true)
                        {
                            // For the cylinder, X and Z are zeroed, which leaves the nearest point
                            // on its local Y axis, so the ray runs straight out from the axis.
                            rayStart = new Vector3(0.0f, localPosition.Y, 0.0f);
                        }
                        else
                            throw new Exception();
                        Vector3 rayDirection = localPosition - rayStart;

                        // A direction whose normalized length differs from 1 by more than 0.0001
                        // is set to zero. Then no ray is cast and the vertex gets 0,0 UVs below.
                        rayDirection.Normalize();
                        if (Math.Abs(1.0f - rayDirection.Length()) > 0.0001f)
                            rayDirection = Vector3.Zero;

                        if (rayDirection != Vector3.Zero)
                        {
                            Vector3 originalRayDirection = rayDirection;
                            // Only the mapping object's first component is tested for hits.
                            Component cComponent = (Component)mappingCharacter.components[0];
                            // The first pass tests with scale 1. A second pass with scale 100 runs
                            // only if no polygon was hit in the first.
                            for (int k = 0; k < 2; k++)
                            {
                                float scale = 1.0f;
                                if (k == 1)
                                    scale = 100.0f;

                                foreach (Polygon poly in cComponent.ar_Polys)
                                {
                                    int closestVertexArrayIndex, closestEdgeArrayIndex;
                                    float newU, newV;
                                    Vector3 hitPosition;
                                    // The distance is reset for every polygon, and the loop stops
                                    // at the first polygon reported hit in array order, not at the
                                    // nearest one.
                                    float closestPolyDistance = float.MaxValue;
                                    if (Util.GetPolygonRayIntersectInfo(cComponent, poly, scale, false, 0.0f, 0.0f, false, rayStart, rayDirection,
                                        ref closestPolyDistance, out closestVertexArrayIndex, out closestEdgeArrayIndex, out newU, out newV,
                                        out hitPosition) == true)
                                    {
                                        // newU, newV weigh the hit triangle's corners 1 and 2; the
                                        // mapping object's UVs there, so weighted, give the hit's UV.
                                        int i0, i1, i2;
                                        Util.GetPolyTriangle(cComponent, poly.polyIndexInArray, closestVertexArrayIndex, out i0, out i1, out i2);
                                        // The corner weights are 1-newU-newV, newU and newV. For
                                        // example, newU 0.25 and newV 0.25 weigh corner 0 by 0.5
                                        // and corners 1 and 2 by 0.25 each.
                                        Vector2 hitUV = (1.0f - newU - newV) * GetMappingUV(cComponent, i0, poly) + newU * GetMappingUV(cComponent, i1, poly) +
                                            newV * GetMappingUV(cComponent, i2, poly);
                                        newU = hitUV.X;
                                        newV = hitUV.Y;

                                        // A NaN or infinite blend leaves u and v at 0, yet the
                                        // vertex still counts as intersected.
                                        if (float.IsNaN(newU) == false && float.IsInfinity(newU) == false && float.IsNaN(newV) == false &&
                                            float.IsInfinity(newV) == false)
                                        {
                                            u = newU;
                                            v = newV;
                                        }

                                        BuildPolyAttachingGroup(vertex, polysToUse, u, v);
                                        intersected = true;
                                        break;
                                    }
                                }
                                if (intersected == true)
                                    break;
                            }
                        }
                    }

                    // A vertex with no ray or no hit still gets an attaching group, with u and v
                    // at 0.
                    if (intersected == false)
                        BuildPolyAttachingGroup(vertex, polysToUse, u, v);
                }
            }
        }

        //---------------------------------------------------------------------------------------------------
        private static Vector2 GetMappingUV(Component c, int vertexIndex, Polygon poly)
        {
            // The UV read is the one held for the attaching group that the given polygon belongs
            // to, so a vertex split by a seam gives the side matching that polygon.
            BaseVertex vertex = c.ar_Vertexs[vertexIndex];
            return BaseVertex.GetUVValue(vertex, Util.GetAttachingGroupIndexOfPoly(vertex, poly));
        }

        //---------------------------------------------------------------------------------------------------
        private void ConvertPeltEdgeSelectionToUVSeams()
        {
            // The short form passes null for all six arguments.
            ConvertPeltEdgeSelectionToUVSeams(null, null, null, null, null, null);
        }

        //---------------------------------------------------------------------------------------------------
        private void ApplySeams()
        {
            // By default only the seam building mode triggers the conversion.
            ApplySeams(false);
        }

        //---------------------------------------------------------------------------------------------------
        private void ApplySeams(bool isOnSelectedEdges)
        {
            if (this.uvUnwrapForm != null && this.uvUnwrapForm.HasContents == true)
            {
                // The edge selection is converted when it is asked for or while seam building is
                // on, and seam building is then switched off.
                if (isOnSelectedEdges == true || BuildingSeams == true)
                {
                    // eg Convert the edge selection using the peline tool to uv seams.
                    ConvertPeltEdgeSelectionToUVSeams();
                    BuildingSeams = false;
                }
            }
        }

        //---------------------------------------------------------------------------------------------------
        private bool CreatePlanarMap(string textureGroupName)
        {
            // The one-component check runs before the blocked-UI check and reads uvUnwrapForm
            // directly.
            if (this.uvUnwrapForm.IsOnlyOneComponent == false)
            {
                graphicWindow.myMessageBox.Show("This operation can only work one one selected object.", "", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            if (this.modelDesigner.UIProcessBlocked == true)
                return false;

            // As in Unfold, seam building is switched off. The earlier value lets an empty
            // selection still convert pelt edges into seams.
            bool buildingSeams = BuildingSeams;
            BuildingSeams = false;
            if (this.uvUnwrapForm != null && this.uvUnwrapForm.HasContents)
            {
                Component c = uvUnwrapForm.ComponentCurrent;

                // Only the current component's selected polygons are mapped.
                ArrayList selectedPolys = new ArrayList();
                foreach (Polygon poly in c.ar_Polys)
                {
                    if (poly.selected == true)
                        selectedPolys.Add(poly);
                }

                if (selectedPolys.Count == 0)
                {
                    if (buildingSeams == true)
                        ConvertPeltEdgeSelectionToUVSeams();
                }
                else
                {
                    Cursor currentCursor = this.modelDesigner.mainForm.Cursor;
                    this.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

                    // The planar style is handed to MakeTextureGroup with true, and its result is
                    // returned after the cursor is restored.
                    if (modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxPlanar.Checked == true)
                    {
                        bool result = MakeTextureGroup(textureGroupName, true);
                        this.modelDesigner.mainForm.Cursor = currentCursor;
                        return result;
                    }
                    else if (mappingCharacter != null)
                    {
                        string undoName = "UV mapping";
                        if (modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxSphere.Checked == true)
                            undoName = "Sphere map";
                        else if (modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxCylinder.Checked == true)
                            undoName = "Cylinder map";
                        else if (modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxBox.Checked == true)
                            undoName = "Box map";

                        // This undo key is scoped to the current component and its selected
                        // polygons, unlike the one in Unfold.
                        modelDesigner.undoRedoManager.CreateTemperaryTextureGroupKey(undoName, this.uvUnwrapForm.ComponentCurrent,
                            selectedPolys);

                        try
                        {
                            CreateUVMapFromUVObject(c, selectedPolys);

                            // Keep the custom normals before the mesh update.
                            ArrayList normals = this.uvUnwrapForm.ComponentCurrent.RetrieveNormals();

                            this.uvUnwrapForm.ComponentCurrent.UpdateMesh();

                            // Reapply the kept normals.
                            this.uvUnwrapForm.ComponentCurrent.ApplyNormals(normals);

                            // Redundant undo data is removed only after the key is confirmed.
                            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                            modelDesigner.undoRedoManager.RemoveRedundantData();
                        }
                        catch
                        {
                            // Any exception, including the one for a missing mapping object or an
                            // unknown style, rolls the mapping back. The method still rebuilds the
                            // items and returns true.
                            modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        }

                        modelDesigner.graphicWindow.UpdateAllViews();

                        // Items and texture group lists are rebuilt on both success and failure,
                        // and textureGroupName is passed for the list update.
                        uvUnwrapForm.BuildItems();
                        UpdateItems();
                        CollectTextureGroupingInfo();
                        UpdateTextureGroupList(textureGroupName);

                        this.modelDesigner.mainForm.Cursor = currentCursor;
                        return true;
                    }
                    this.modelDesigner.mainForm.Cursor = currentCursor;
                }
            }
            return false;
        }
        //---------------------------------------------------------------------------------------------------
        private bool MakeTextureGroup(string textureGroupName)
        {
            // This one-argument form passes false as the second argument to MakeTextureGroup.
            return MakeTextureGroup(textureGroupName, false);
        }
    }
}
