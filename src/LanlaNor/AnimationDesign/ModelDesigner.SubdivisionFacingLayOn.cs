/*
 * Changes subdivision levels, polygon facing and placement for the mesh characters selected in the
 * model designer. The subdivision methods walk the enabled components of every selected editable
 * mesh character and work on each one's base mesh component through its subdToggleLevel and
 * subdivisionLevel. They report the change through OnInfoSubDivisionObject and then refresh the
 * views. Unifying flood-fills each component's polygons to find the minority facing, records an
 * undo key, flips those polygons and rebuilds the mesh. Lay-on first drops stale point-picked
 * subobjects, then builds a source and a target matrix and moves one character's base matrix from
 * one to the other. Most entry points share the same guards on UIProcessBlocked and
 * currentObjectMode, and they signal redraws through changeFlags and graphicWindow.
 */
using System;
using System.Drawing;
using System.Windows.Forms; 
using System.Collections;
using SlimDX;

using Device = SlimDX.Direct3D9.Device;
using Sprite = SlimDX.Direct3D9.Sprite;
using Font = SlimDX.Direct3D9.Font;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner : IVertexSelector
	{
        #region RegionSubdivision

        /// <summary>
        /// Builds a table of desired levels, one per enabled base mesh component, and sends it with
        /// the "Desubdivision" label and a true flag. With a preset of 2, a toggle level of -3
        /// gives 0, a toggle level of 0 gives 2, and a toggle level of 3 stays 3.
        /// </summary>
        private void TurnOnSubdivisionCore()
        {
            int iDesirableLevel = PresetSubdivisionLevel;
            System.Collections.Hashtable htDesirableLevels = new System.Collections.Hashtable();

            foreach (CharacterHolder csCharHolder in AllSelectedEditableMeshCharacters)
            {
                foreach (Component csComp in csCharHolder.components)
                {
                    if (!csComp.Disabled)
                    {
                        // Negative toggle levels mark subdivision as toggled off (see
                        // DisableSubdivisionOnToggling), and zero means no level has been chosen
                        // yet.
                        int iLevel = csComp.baseMeshComponent.subdToggleLevel;

                        if (iLevel < 0)
                            iLevel = 0;
                        else if (iLevel < 1)
                            iLevel = iDesirableLevel;

                        // The key is the base mesh component's hash code rather than the component
                        // itself, so every component that shares one base mesh writes the same
                        // entry, and the last write wins.
                        htDesirableLevels[csComp.baseMeshComponent.GetHashCode()] = iLevel;
                    }
                }
            }

            OnInfoSubDivisionObject("Desubdivision", iDesirableLevel, htDesirableLevels, true);

            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Asks for level -1 under the "Desubdivision" label for the current selection. It does
        /// nothing while UI processing is blocked or when the mode is not a modeling mode.
        /// </summary>
        public void CollapseSubdivision()
        {
            if (UIProcessBlocked) return;

            // The accepted modes are vertex, edge, polygon, component and body. Any other mode
            // returns before anything is sent or redrawn.
            if (currentObjectMode != ObjectMode.vertex
                && currentObjectMode != ObjectMode.edge
                && currentObjectMode != ObjectMode.polygon
                && currentObjectMode != ObjectMode.edge
                && currentObjectMode != ObjectMode.polygon
                && currentObjectMode != ObjectMode.component
                && currentObjectMode != ObjectMode.body)
            {
                return;
            }

            // In vertex mode, or when no character is current, nothing is sent, but the views are
            // still refreshed below.
            if (characterCurrent != null && currentObjectMode != ObjectMode.vertex)
            {
                OnInfoSubDivisionObject("Desubdivision", -1);
            }

            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Switches subdivision on or off for the selected enabled components by encoding the level
        /// L as -L-1. The mapping undoes itself: 2 becomes -3 and -3 becomes 2, and 0 becomes -1
        /// and -1 becomes 0. A saved level therefore survives the off state, and any negative
        /// toggle level reads as off.
        /// </summary>
        private void DisableSubdivisionOnToggling()
        {
            if (UIProcessBlocked) return;

            if (currentObjectMode != ObjectMode.vertex
                && currentObjectMode != ObjectMode.edge
                && currentObjectMode != ObjectMode.polygon
                && currentObjectMode != ObjectMode.edge
                && currentObjectMode != ObjectMode.polygon
                && currentObjectMode != ObjectMode.component
                && currentObjectMode != ObjectMode.body)
            {
                return;
            }

            // This stays true only if no enabled component has subdivision switched on, that is,
            // every toggle level is negative. It decides whether this call turns levels off or
            // restores them.
            bool bFlag = true; 

            foreach (CharacterHolder csCharHolder in AllSelectedEditableMeshCharacters)
            {
                foreach (Component csComp in csCharHolder.components)
                {
                    // The break leaves only the inner loop. The outer loop keeps going, but bFlag
                    // can only go from true to false, so the outcome is the same.
                    if (!csComp.Disabled
                        && csComp.baseMeshComponent.subdToggleLevel > -1)
                    {
                        bFlag = false;

                        break;
                    }
                }
            }

            // At least one component is on, so this call turns off the ones that are on.
            // Components that are already off keep their negative values, so a mixed selection
            // ends fully off rather than being inverted.
            if (!bFlag)
            {
                // New values are computed from the unmodified levels before any are written. A
                // base mesh component reached through more than one component therefore gets a
                // single value and is never negated twice.
                System.Collections.Hashtable htDesirableLevels = new System.Collections.Hashtable(); 

                foreach (CharacterHolder csCharHolder in AllSelectedEditableMeshCharacters)
                {
                    foreach (Component csComp in csCharHolder.components)
                    {
                        if (!csComp.Disabled)
                        {
                            if (csComp.baseMeshComponent.subdToggleLevel > -1)
                            {
                                htDesirableLevels[csComp.baseMeshComponent] = (-1 * csComp.baseMeshComponent.subdToggleLevel) - 1;
                            }
                            else
                            {
                                htDesirableLevels[csComp.baseMeshComponent] = csComp.baseMeshComponent.subdToggleLevel;
                            }
                        }
                    }
                }

                foreach (CharacterHolder csCharHolder in AllSelectedEditableMeshCharacters)
                {
                    foreach (Component csComp in csCharHolder.components)
                    {
                        if (!csComp.Disabled)
                        {
                            csComp.baseMeshComponent.subdToggleLevel = (int)htDesirableLevels[csComp.baseMeshComponent];
                        }
                    }
                }
            }
            else
            {
                // Every enabled component is already off, so each negative value is mapped back to
                // its saved level. For example, -4 restores level 3.
                foreach (CharacterHolder csCharHolder in AllSelectedEditableMeshCharacters)
                {
                    foreach (Component csComp in csCharHolder.components)
                    {
                        if (!csComp.Disabled)
                        {
                            csComp.baseMeshComponent.subdToggleLevel = (-1 * csComp.baseMeshComponent.subdToggleLevel) - 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the subdivision level of the current selection. Levels 1 to 4 also become the
        /// preset that TurnOnSubdivisionCore uses. The new level is written only to components
        /// whose subdivision is switched on, and then a "SubdivisionN" notification is raised for
        /// levels 0 through 8.
        /// </summary>
        public void Subdivide(int level)
        {
            // While a boolean stack operation is active, the request goes to that operation and
            // the mode and blocking checks here are skipped.
            if (IsBooleanStackOpOn)
            {
                booleanStackOp.Subdivide(level);

                return;
            }

            if (UIProcessBlocked) return;

            if (currentObjectMode != ObjectMode.vertex
                && currentObjectMode != ObjectMode.edge
                && currentObjectMode != ObjectMode.polygon
                && currentObjectMode != ObjectMode.edge
                && currentObjectMode != ObjectMode.polygon
                && currentObjectMode != ObjectMode.component
                && currentObjectMode != ObjectMode.body)
            {
                return;
            }

            // Only levels 1 through 4 update the preset. A request for 0 or for 6 still
            // subdivides, but leaves the preset as it was.
            if (level > 0 && level < 5)
            {
                PresetSubdivisionLevel = System.Math.Min(4, level);
            }

            // Vertex mode stops here, after any preset update, and the views are not refreshed.
            if (characterCurrent != null && currentObjectMode != ObjectMode.vertex)
            {
                foreach (CharacterHolder csCharHolder in AllSelectedEditableMeshCharacters)
                {
                    foreach (Component csComp in csCharHolder.components)
                    {
                        // Components that are toggled off (negative toggle level) keep their
                        // encoded saved level, so turning them back on later restores what they
                        // had.
                        if (!csComp.Disabled
                            && csComp.baseMeshComponent.subdToggleLevel > -1)
                        {
                            csComp.baseMeshComponent.subdToggleLevel = level;
                        }
                    }
                }

                // Each level from 0 to 8 has its own label. A negative level or one above 8
                // changes the toggle levels above but raises no notification.
                if (level == 0)
                    OnInfoSubDivisionObject("Subdivision0", 0);

                if (level == 1)
                    OnInfoSubDivisionObject("Subdivision1", 1);

                if (level == 2)
                    OnInfoSubDivisionObject("Subdivision2", 2);

                if (level == 3)
                    OnInfoSubDivisionObject("Subdivision3", 3);

                if (level == 4)
                    OnInfoSubDivisionObject("Subdivision4", 4);

                if (level == 5)
                    OnInfoSubDivisionObject("Subdivision5", 5);

                if (level == 6)
                    OnInfoSubDivisionObject("Subdivision6", 6);

                if (level == 7)
                    OnInfoSubDivisionObject("Subdivision7", 7);

                if (level == 8)
                    OnInfoSubDivisionObject("Subdivision8", 8);

                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Flips the preview state. Turning preview on forces silhouette off, so the two are never
        /// both on after this call. Turning preview off leaves silhouette as it was.
        /// </summary>
        private void TogglePreviewEnabled()
        {
            isInPreviewState = !isInPreviewState;
            if (isInPreviewState)
                isInSilhouetteState = false;

            // Both flags are raised so the next render rebuilds selection drawing and render
            // options for the new state.
            changeFlags.selectionChanged = true;
            changeFlags.renderOptionChanged = true;
        }

        /// <summary>
        /// Mirror of TogglePreviewEnabled. Turning silhouette on forces preview off, and turning it
        /// off leaves preview as it was.
        /// </summary>
        private void ToggleSilhouetteEnabled()
        {
            isInSilhouetteState = !isInSilhouetteState;
            if (isInSilhouetteState)
                isInPreviewState = false;

            changeFlags.selectionChanged = true;
            changeFlags.renderOptionChanged = true;
        }

        /// <summary>
        /// Raises the selection to one above its lowest current subdivision level and passes that
        /// level to Subdivide. For example, enabled subdivided components at levels 2 and 3 give a
        /// minimum of 2, so Subdivide(3) runs if the cap allows it.
        /// </summary>
        public void IncreaseSubdivision()
        {
            if (UIProcessBlocked) return;

            if (currentObjectMode != ObjectMode.vertex
                && currentObjectMode != ObjectMode.edge
                && currentObjectMode != ObjectMode.polygon
                && currentObjectMode != ObjectMode.edge
                && currentObjectMode != ObjectMode.polygon
                && currentObjectMode != ObjectMode.component
                && currentObjectMode != ObjectMode.body)
            {
                return;
            }

            // Zero works as "no level found yet". With no subdivided components, or no current
            // character, the result becomes 1.
            int minimalLevel = 0;

            if (characterCurrent != null)
            {
                foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
                {
                    foreach (Component comp in ch.components)
                    {
                        if (!comp.Disabled 
                            && comp.Subdivided)
                        {
                            // A component with subdivisionLevel 0 cannot hold the minimum, because
                            // a stored 0 is overwritten by the next level seen.
                            if (minimalLevel == 0 || minimalLevel > comp.subdivisionLevel)
                                minimalLevel = comp.subdivisionLevel;
                        }
                    }
                }
            }

            minimalLevel += 1;

            // Requests above SubdivisionIncreaseCapLevel are dropped silently.
            if (minimalLevel <= SubdivisionIncreaseCapLevel)
                Subdivide(minimalLevel);
        }

        /// <summary>
        /// Lowers the selection to one below its lowest current subdivision level. Levels 3 and 2
        /// give a minimum of 2, so Subdivide(1) runs. If nothing is subdivided the minimum stays 0
        /// and no call is made.
        /// </summary>
        public void DecreaseSubdivision()
        {
            if (UIProcessBlocked) return;

            if (currentObjectMode != ObjectMode.vertex
                && currentObjectMode != ObjectMode.edge
                && currentObjectMode != ObjectMode.polygon
                && currentObjectMode != ObjectMode.edge
                && currentObjectMode != ObjectMode.polygon
                && currentObjectMode != ObjectMode.component
                && currentObjectMode != ObjectMode.body)
            {
                return;
            }

            int minimalLevel = 0;

            if (characterCurrent != null)
            {
                foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
                {
                    foreach (Component comp in ch.components)
                    {
                        if (!comp.Disabled 
                            && comp.Subdivided)
                        {
                            if (minimalLevel == 0 || minimalLevel > comp.subdivisionLevel)
                                minimalLevel = comp.subdivisionLevel;
                        }
                    }
                }
            }

            // Both branches pass minimalLevel - 1. A minimum of 1 reaches Subdivide(0), which
            // removes subdivision.
            if (minimalLevel > 0)
            {
                if (minimalLevel == 1)
                    Subdivide(0);
                else
                    Subdivide(minimalLevel - 1);
            }
        }

        #endregion

        /// <summary>
        /// Clears each of the six point-picked subobject fields, two each for vertex, edge and
        /// polygon, unless the subobject is still in its component, that component is still held by
        /// a character holder, and that holder is still in meshSplineCharacters. LayOn calls this
        /// first so it never reads a subobject that has been deleted or whose character was
        /// removed.
        /// </summary>
        private void InvalidatePointSelectSubobjectInfo()
        {
            bool _bFlag = false;

            // The checks run in order and stop early, so the component and characterHolder
            // dereferences are reached only after the earlier checks pass.
            if (prevPointSelectedVertex2 != null
                && Vertex.ContainedInComponent(prevPointSelectedVertex2)
                && Component.ContainedInCharacterHoler(prevPointSelectedVertex2.component)
                && meshSplineCharacters.Contains(prevPointSelectedVertex2.component.characterHolder))
            {
                _bFlag = true;
            }

            if (!_bFlag)
            {
                prevPointSelectedVertex2 = null;
            }

            _bFlag = false;

            if (prevPointSelectedVertexInternal != null
                && Vertex.ContainedInComponent(prevPointSelectedVertexInternal)
                && Component.ContainedInCharacterHoler(prevPointSelectedVertexInternal.component)
                && meshSplineCharacters.Contains(prevPointSelectedVertexInternal.component.characterHolder))
            {
                _bFlag = true;
            }

            if (!_bFlag)
            {
                prevPointSelectedVertexInternal = null;
            }

            _bFlag = false;

            if (prevPointSelectedEdge2 != null
                && Edge.ContainedInComponent(prevPointSelectedEdge2)
                && Component.ContainedInCharacterHoler(prevPointSelectedEdge2.component)
                && meshSplineCharacters.Contains(prevPointSelectedEdge2.component.characterHolder))
            {
                _bFlag = true;
            }

            if (!_bFlag)
            {
                prevPointSelectedEdge2 = null;
            }

            _bFlag = false;

            if (prevPointSelectedEdgeInternal != null
                && Edge.ContainedInComponent(prevPointSelectedEdgeInternal)
                && Component.ContainedInCharacterHoler(prevPointSelectedEdgeInternal.component)
                && meshSplineCharacters.Contains(prevPointSelectedEdgeInternal.component.characterHolder))
            {
                _bFlag = true;
            }

            if (!_bFlag)
            {
                prevPointSelectedEdgeInternal = null;
            }

            _bFlag = false;

            if (prevPointSelectedQuadPoly2 != null
                && Polygon.ContainedInComponent(prevPointSelectedQuadPoly2)
                && Component.ContainedInCharacterHoler(prevPointSelectedQuadPoly2.component)
                && meshSplineCharacters.Contains(prevPointSelectedQuadPoly2.component.characterHolder))
            {
                _bFlag = true;
            }

            if (!_bFlag)
            {
                prevPointSelectedQuadPoly2 = null;
            }

            _bFlag = false;

            if (prevPointSelectedQuadPolyInternal != null
                && Polygon.ContainedInComponent(prevPointSelectedQuadPolyInternal)
                && Component.ContainedInCharacterHoler(prevPointSelectedQuadPolyInternal.component)
                && meshSplineCharacters.Contains(prevPointSelectedQuadPolyInternal.component.characterHolder))
            {
                _bFlag = true;
            }

            if (!_bFlag)
            {
                prevPointSelectedQuadPolyInternal = null;
            }
        }

        /// <summary>
        /// Flips facing on the whole character, the selected components or the selected polygons,
        /// depending on the mode. In vertex or edge mode nothing is flipped, but the shortcut is
        /// still recorded as the last operation.
        /// </summary>
        private void FlipPolygonFacing()
        {
            switch (currentObjectMode)
            {
                case ObjectMode.body:
                    FlipCharacter();
                    break;
                case ObjectMode.component:
                    FlipComponent();
                    break;
                case ObjectMode.polygon:
                    FlipPolygons();
                    break;
            }

            graphicWindow.SetLastShortcutOperation("Common Modeling Shortcut Tools", "Flip Polygon Facing");
        }

        /// <summary>
        /// Shortcut entry point. It checks the guards, then unifies facing on all selected editable
        /// mesh characters and records an undo key.
        /// </summary>
        private void UnifyPolygonFacings()
        {
            if (UIProcessBlocked) return;

            if (currentObjectMode != ObjectMode.vertex 
                && currentObjectMode != ObjectMode.edge 
                && currentObjectMode != ObjectMode.polygon 
                && currentObjectMode != ObjectMode.component
                && currentObjectMode != ObjectMode.body)
            {
                return;
            }

            UnifyPolygonFacings(null, null, true);

            graphicWindow.SetLastShortcutOperation("Common Modeling Shortcut Tools", "Unify Polygon Facings");
        }

        /// <summary>
        /// Makes polygon facing consistent inside each enabled component. It flood-fills
        /// edge-connected polygons to find which ones face against their patch's seed, chooses
        /// which group to flip, stores an undo key, flips the group and rebuilds the mesh. A null
        /// chsIn uses the current selection, and a null componentsIn allows every component.
        /// </summary>
        private void UnifyPolygonFacings(ArrayList chsIn, ArrayList componentsIn, bool createKey)
        {
            // The wait cursor stays up for the whole scan and rebuild, and the previous cursor is
            // put back at the end.
            Cursor cursorPrev = mainForm.Cursor;
            mainForm.Cursor = Cursors.WaitCursor;

            // These lists run in parallel. Entry i of componentss, beforePolysss and afterPolysss
            // belongs to chs[i], and inside each, entry j of the polygon lists belongs to
            // component j.
            ArrayList chs = new ArrayList();
            ArrayList componentss = new ArrayList();
            ArrayList beforePolysss = new ArrayList();
            ArrayList afterPolysss = new ArrayList();

            ArrayList csEditableMeshChars;

            if (chsIn != null)
                csEditableMeshChars = chsIn;
            else
                csEditableMeshChars = this.AllSelectedEditableMeshCharacters;

            foreach (CharacterHolder ch in csEditableMeshChars)
            {
                ArrayList componentsPerChar = new ArrayList();
                ArrayList beforePolyssPerChar = new ArrayList();
                ArrayList afterPolyssPerChar = new ArrayList();

                foreach (Component comp in ch.components)
                {
                    if (comp.Disabled)
                        continue;

                    // A subdivided component is replaced by its base mesh component, so both the
                    // facing test and the flip act on the editable cage and not on the derived
                    // subdivided mesh.
                    Component compBase = comp;

                    if (compBase.Subdivided) 
                    {
                        compBase = compBase.baseMeshComponent; 
                    }

                    // The filter is compared against the base mesh component, so callers must pass
                    // base components in componentsIn.
                    if (componentsIn != null && !componentsIn.Contains(compBase))
                        continue;

                    // generalFlag1 marks a polygon as visited. generalFlag records whether a
                    // polygon faces against the seed of its patch. Both are reset so results from
                    // earlier passes cannot leak in.
                    foreach (Polygon poly in compBase.ar_Polys)
                    {
                        poly.generalFlag = false;
                        poly.generalFlag1 = false;
                    }

                    Polygon csSelectedPoly = null;

                    // Each pass seeds one connected patch and floods it. The loop ends when every
                    // polygon of the component has been visited.
                    while (true)
                    {
                        Polygon unvisitedPoly = null;

                        // Outside polygon mode, the first unvisited polygon is taken. In polygon
                        // mode the scan prefers the first unvisited selected polygon, and if none
                        // is selected it ends holding the last unvisited polygon.
                        foreach (Polygon poly in compBase.ar_Polys)
                        {
                            if (!poly.generalFlag1)
                            {
                                unvisitedPoly = poly;

                                if (!(currentObjectMode == ObjectMode.polygon && !poly.selected))
                                    break;
                            }
                        }

                        if (unvisitedPoly == null)
                            break;

                        // Only the first seed is remembered. Later, if that seed is still
                        // selected, its facing decides which group gets flipped.
                        if (csSelectedPoly == null && currentObjectMode == ObjectMode.polygon)
                            csSelectedPoly = unvisitedPoly;

                        ArrayList visiting = new ArrayList();

                        visiting.Add(unvisitedPoly);

                        // Breadth-first expansion. Marking a neighbour as visited when it is
                        // queued keeps it from being queued twice by two polygons in the same
                        // ring.
                        while (visiting.Count > 0)
                        {
                            foreach (Polygon poly in visiting)
                            {
                                poly.generalFlag1 = true;
                            }

                            ArrayList newVisiting = new ArrayList();

                            foreach (Polygon poly in visiting)
                            {
                                foreach (Edge edge in poly.GetEdgeArray())
                                {
                                    // For a border edge, both sides may not be a second polygon.
                                    // The null check below skips such neighbours.
                                    Polygon neighbor = (edge.GetPolyA() != poly) ? edge.GetPolyA() : edge.GetPolyB();

                                    if (neighbor != null
                                        && !neighbor.generalFlag1)
                                    {
                                        neighbor.generalFlag1 = true;

                                        newVisiting.Add(neighbor);

                                        // A neighbour wound against the current polygon across the
                                        // shared edge gets the opposite flag, and one wound the
                                        // same way inherits the flag. Every flag therefore ends up
                                        // relative to the seed, which itself stays false.
                                        if (Util.Is2PolysFlipped(poly, neighbor, edge.GetVertA(), edge.GetVertB()))
                                            neighbor.generalFlag = !poly.generalFlag;
                                        else
                                            neighbor.generalFlag = poly.generalFlag;
                                    }
                                }
                            }

                            visiting = newVisiting;
                        }
                    }

                    // At first the candidates are the polygons facing against their patch's seed.
                    ArrayList beforePolys = new ArrayList();

                    foreach (Polygon poly in compBase.ar_Polys)
                    {
                        if (poly.generalFlag)
                        {
                            beforePolys.Add(poly);
                        }
                    }

                    // When they are the strict majority, the other group is flipped instead, so
                    // fewer polygons change. With 7 polygons, 7/2 is 3, so 4 opposing polygons
                    // trigger the swap and the 3 seed-side polygons are flipped. Flags are
                    // compared across the whole component even when it has several patches.
                    if (beforePolys.Count > compBase.ar_Polys.Length / 2)
                    {
                        // A selected seed polygon blocks the swap, so in polygon mode the selected
                        // polygon's facing wins even over a majority.
                        if (csSelectedPoly == null
                            || !csSelectedPoly.selected)
                        {
                            beforePolys.Clear();

                            foreach (Polygon poly in compBase.ar_Polys)
                            {
                                if (!poly.generalFlag)
                                {
                                    beforePolys.Add(poly);
                                }
                            }
                        }
                    }

                    // Components with nothing to flip are left out of the undo key and the
                    // rebuild.
                    if (beforePolys.Count > 0)
                    {
                        // The copy goes to the undo key and the original list goes to the flip
                        // step. The two lists hold the same polygons.
                        ArrayList beforePolysCopy = new ArrayList();

                        foreach (Polygon poly in beforePolys)
                        {
                            beforePolysCopy.Add(poly);
                        }

                        componentsPerChar.Add(compBase);
                        beforePolyssPerChar.Add(beforePolysCopy);
                        afterPolyssPerChar.Add(beforePolys);
                    }
                }

                // Characters with no changed component are skipped, so the parallel lists line up
                // only over characters that have work to do.
                if (componentsPerChar.Count > 0)
                {
                    chs.Add(ch);
                    componentss.Add(componentsPerChar);
                    beforePolysss.Add(beforePolyssPerChar);
                    afterPolysss.Add(afterPolyssPerChar);
                }
            }

            // With nothing to flip there is no undo key and no redraw, and only the cursor is
            // restored.
            if (chs.Count > 0)
            {
                // Rendering is held off while meshes are half rebuilt and released after all
                // components are done.
                graphicWindow.renderBlocked = true;

                // The key is built from the before lists and confirmed before any polygon is
                // flipped, so undo sees the original facing.
                if (createKey)
                {
                    UndoRedoManager.UndoRedoFlags csURFlags = new UndoRedoManager.UndoRedoFlags();

                    csURFlags.vertexSymmetryInfoClearingSuppressed = true;

                    undoRedoManager.CreateTemperaryPolygonFlipKey(chs,
                        componentss, beforePolysss, csURFlags);

                    undoRedoManager.ConfirmTemperaryKey();
                }

                // Vertex smooth-group data is recorded before the flips, applied again after each
                // UpdateMesh, and cleared only after every character is rebuilt.
                foreach (ArrayList csAList in componentss)
                    Component.RecordVertexSmoothGroupInfoRecord(csAList);

                for (int i = 0; i < chs.Count; i++)
                {
                    CharacterHolder ch = (CharacterHolder)chs[i];
                    ArrayList componentsPerChar = (ArrayList)componentss[i];
                    ArrayList afterPolyssPerChar = (ArrayList)afterPolysss[i];

                    for (int j = 0; j < componentsPerChar.Count; j++)
                    {
                        Component comp = (Component)componentsPerChar[j];
                        ArrayList beforePolys = (ArrayList)afterPolyssPerChar[j];

                        // Always true here. It is passed to RebuildSymmetrySide as is.
                        bool reversed = true;
                        if (beforePolys.Count > 0)
                        {
                            // When normals were edited before the operation, the vertices around
                            // each flipped polygon are flagged before the flip.
                            if (comp.normalsModifiedBeforeOperation)
                            {
                                foreach (Polygon poly in beforePolys)
                                {
                                    poly.SetSurroundingVerticesNormalModifyFlags();
                                }
                            }

                            // With symmetry on and an axis set, the flip is told about symmetry
                            // and the mirrored side is rebuilt afterwards.
                            Util.FlipPolygons(comp, beforePolys, (IsSymmetryFlagOn && comp.symmetryAxis > -1));

                            if (IsSymmetryFlagOn && comp.symmetryAxis > -1)
                            {
                                Util.RebuildSymmetrySide(comp, reversed);
                            }

                            // The mesh is updated before the smooth-group record is applied, which
                            // in turn happens before any subdivision is rebuilt from the updated
                            // cage.
                            comp.UpdateMesh();

                            comp.ApplyVertexSmoothGroupInfoRecord(IsSymmetryFlagOn);

                            if (comp.subdivisionLevel != 0)
                                Component.SubDivideComponent(comp, comp.subdivisionLevel);
                        }
                    }

                    // Profile data is recomputed once per character, after all of its components
                    // have changed.
                    ch.ComputeProfileData();
                }

                foreach (ArrayList csAList in componentss)
                    Component.ClearVertexSmoothGroupInfoRecord(csAList);

                // Cleanup of undo data happens only when this call made a key.
                if (createKey)
                    undoRedoManager.RemoveRedundantData();

                graphicWindow.renderBlocked = false;
                changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
            }

            mainForm.Cursor = cursorPrev;
        }

        /// <summary>
        /// Lay-on with full alignment of orientation and position. It records the shortcut whether
        /// or not anything moved.
        /// </summary>
        private void LayOn()
        {
            LayOn(false);

            graphicWindow.SetLastShortcutOperation("Subobject Shortcut Tools", "Lay On");
        }

        /// <summary>
        /// Lay-on that moves the character by translation only, keeping its rotation. It records
        /// the shortcut whether or not anything moved.
        /// </summary>
        private void LayOnPositionOnly()
        {
            LayOn(true);

            graphicWindow.SetLastShortcutOperation("Subobject Shortcut Tools", "Lay On(Position Only)");
        }   

        /// <summary>
        /// Moves one character so that a subobject on it lines up with a subobject on another
        /// character. Two picked subobjects on different characters are used when present.
        /// Otherwise each of exactly two selected characters is checked for a single selection
        /// group. The moved character gets an undo key, then its base matrix becomes base *
        /// inverse(to) * from.
        /// </summary>
        private void LayOn(bool positionOnly)
        {
            if (UIProcessBlocked) return;

            // Only subobject modes take part, because the targets come from picked or selected
            // vertices, edges or polygons.
            if (currentObjectMode != ObjectMode.vertex 
                && currentObjectMode != ObjectMode.edge 
                && currentObjectMode != ObjectMode.polygon)
                return;

            // Must come first so the fields read below are either null or still valid.
            InvalidatePointSelectSubobjectInfo();

            object csFirstTarget = null;
            object csSecondTarget = null;

            BaseCharacterHolder csFirstCharacterHolder = null;
            BaseCharacterHolder csSecondCharacterHolder = null;

            // The "2" field supplies the first target and the "Internal" field the second, and
            // each holder is read only when its target exists.
            switch (currentObjectMode)
            {
                case ObjectMode.vertex:
                    csFirstTarget = this.prevPointSelectedVertex2;

                    if (this.prevPointSelectedVertex2 != null)
                    {
                        csFirstCharacterHolder = this.prevPointSelectedVertex2.component.characterHolder;
                    }

                    csSecondTarget = this.prevPointSelectedVertexInternal;

                    if (this.prevPointSelectedVertexInternal != null)
                    {
                        csSecondCharacterHolder = this.prevPointSelectedVertexInternal.component.characterHolder;
                    }

                    break;

                case ObjectMode.edge:
                    csFirstTarget = this.prevPointSelectedEdge2;

                    if (this.prevPointSelectedEdge2 != null)
                    {
                        csFirstCharacterHolder = this.prevPointSelectedEdge2.component.characterHolder;
                    }

                    csSecondTarget = this.prevPointSelectedEdgeInternal;

                    if (this.prevPointSelectedEdgeInternal != null)
                    {
                        csSecondCharacterHolder = this.prevPointSelectedEdgeInternal.component.characterHolder;
                    }

                    break;
                case ObjectMode.polygon:
                    csFirstTarget = this.prevPointSelectedQuadPoly2;
                    csSecondTarget = this.prevPointSelectedQuadPolyInternal;

                    if (this.prevPointSelectedQuadPoly2 != null)
                    {
                        csFirstCharacterHolder = this.prevPointSelectedQuadPoly2.component.characterHolder;
                    }

                    if (this.prevPointSelectedQuadPolyInternal != null)
                    {
                        csSecondCharacterHolder = this.prevPointSelectedQuadPolyInternal.component.characterHolder;
                    }
                    break;
            }

            // A pair on the same character cannot lay one onto the other, so it is discarded and
            // the single-selection path below is used.
            if (csFirstTarget == null 
                || csSecondTarget == null 
                || (csFirstCharacterHolder != null 
                    && csFirstCharacterHolder == csSecondCharacterHolder))
            {
                csFirstTarget = null;
                csSecondTarget = null;
            }

            //matrixFrom and matrixTo record both of the intended matrices, which were 
            //ReferenceMatrix instances that are used to guide the lay on operation
            ReferenceMatrix matrixFrom = null;
            ReferenceMatrix matrixTo = null;
            CharacterHolder fromCharacterHolder = null;
            CharacterHolder toCharacterHolder = null;

            if (csFirstTarget != null && csSecondTarget != null)
            {
                //Trigger it from the double-vertex, double-edge or
                //double-polygon suite of approaches for the operation
                if (csFirstTarget != null)
                {
                    // The first picked subobject becomes the source matrix and its character stays
                    // put. The second becomes the target, and its character is the one moved at
                    // the end.
                    matrixFrom = CreateBasicObjectOp.GetSnapMatrix(csFirstTarget);

                    if (csFirstTarget is Vertex)
                        fromCharacterHolder = ((Vertex)csFirstTarget).component.characterHolder;
                    else if (csFirstTarget is Edge)
                        fromCharacterHolder = ((Edge)csFirstTarget).component.characterHolder;
                    else if (csFirstTarget is Polygon)
                        fromCharacterHolder = ((Polygon)csFirstTarget).component.characterHolder;
                }

                if (csSecondTarget != null)
                {
                    matrixTo = CreateBasicObjectOp.GetSnapMatrix(csSecondTarget);

                    if (csSecondTarget is Vertex)
                        toCharacterHolder = ((Vertex)csSecondTarget).component.characterHolder;
                    else if (csSecondTarget is Edge)
                        toCharacterHolder = ((Edge)csSecondTarget).component.characterHolder;
                    else if (csSecondTarget is Polygon)
                        toCharacterHolder = ((Polygon)csSecondTarget).component.characterHolder;
                }
            }
            else
            {
                //Trigger it from the single-vertex, single-edge or
                //single-polygon suite of approaches for the operation.  
                //In this mode, one single proper object is specified 
                //to be the "lay on" guidence, 
                //and the other object actually needs to snap on.

                ArrayList csAList = AllSelectedEditableMeshCharacters;
                // The single-selection path needs exactly two selected characters. With any other
                // count both matrices stay null and nothing moves.
                if (csAList.Count == 2)
                {
                    CharacterHolder csFirstCharHolder
                        = (CharacterHolder)(csAList[0]);

                    CharacterHolder csSecondCharHolder
                        = (CharacterHolder)(csAList[1]);

                    //Polygon target mode for two characters
                    ReferenceMatrix csFirstSnapMatrix = null;
                    ReferenceMatrix csSecondSnapMatrix = null;

                    // For each character, collects one normalized world matrix per selection group
                    // across all its selected components. A character counts only if exactly one
                    // such matrix results.
                    for (int i = 0; i < 2; i++)
                    {
                        CharacterHolder csCharHolder 
                            = (CharacterHolder)(csAList[i]);

                        ArrayList compsChanged = new ArrayList();

                        ArrayList csSubobjectSelectionInfos
                            = Util.SubobjectSelectionUnit
                            .CreateLocalSelectionInfo(this,
                            csCharHolder,
                            true, false);

                        ArrayList csSubobjectPolygonAttachmentPositions
                            = new ArrayList();

                        if (csSubobjectSelectionInfos != null
                            && csSubobjectSelectionInfos.Count > 0)
                        {
                            foreach (Util.SubobjectSelectionUnit csSoSelUnit
                                in csSubobjectSelectionInfos)
                            {
                                compsChanged.Add(csSoSelUnit.component);

                                ArrayList csMatrixList
                                    = new ArrayList();

                                csSubobjectPolygonAttachmentPositions
                                    .Add(csMatrixList);

                                foreach (Util.SubobjectSelectionGroup csSoSelGroup 
                                    in csSoSelUnit.selectionGroups)
                                {
                                    Matrix csMatrix = csSoSelGroup
                                        .GetSpaceMatrix
                                        (Util.SubobjectSelectionUnit
                                        .SpaceStyle.Local);

                                    // Row 1 is saved before being overwritten. The rows are then
                                    // rotated so that the new first row is minus the old second
                                    // row and the new second row is the old first row.
                                    Vector3 csVector3 
                                        = new Vector3(
                                            csMatrix.M11,
                                            csMatrix.M12,
                                            csMatrix.M13);

                                    csMatrix.M11 = -csMatrix.M21;
                                    csMatrix.M12 = -csMatrix.M22;
                                    csMatrix.M13 = -csMatrix.M23;
                                    csMatrix.M21 = csVector3.X;
                                    csMatrix.M22 = csVector3.Y;
                                    csMatrix.M23 = csVector3.Z;

                                    // Multiplying by the frame's combined transform takes the
                                    // local matrix to world space, and normalizing removes scale
                                    // from the axes.
                                    csMatrix = csMatrix * csSoSelUnit
                                        .component.frame
                                        .CombinedTransformationMatrix;

                                    csMatrix = My3DUtil
                                        .NormalizeMatrix(csMatrix);

                                    csMatrixList.Add(new ReferenceMatrix(csMatrix));
                                }
                            }
                        }

                        ArrayList availableSelectedPositions = new ArrayList();

                        for (int j = 0; j < compsChanged.Count; j++)
                        {
                            ArrayList cs_ModelingSoSelGroupPositions
                                = (ArrayList)csSubobjectPolygonAttachmentPositions[j];

                            foreach (ReferenceMatrix csRefMatrix
                                in cs_ModelingSoSelGroupPositions)
                            {
                                if (csRefMatrix != null)
                                {
                                    availableSelectedPositions.Add(csRefMatrix);
                                }
                            }
                        }

                        // Zero or several groups leave this character's snap matrix null, which
                        // makes it unusable as the source.
                        if (availableSelectedPositions.Count == 1)
                        {
                            if (i == 0)
                            {
                                csFirstSnapMatrix 
                                    = (ReferenceMatrix)availableSelectedPositions[0];
                            }
                            else
                            {
                                csSecondSnapMatrix
                                    = (ReferenceMatrix)availableSelectedPositions[0];
                            }
                        }
                    }

                    // The following code determines which character lays 
                    // on another czharacter.

                    if (csFirstSnapMatrix != null && csSecondSnapMatrix == null)
                    {
                        // Only when exactly one character has a single selection group does a
                        // direction exist. That character is the source. The other is moved, with
                        // its own base matrix as the target. If both or neither qualify, nothing
                        // moves.
                        toCharacterHolder = csSecondCharHolder;
                        matrixTo = new ReferenceMatrix(toCharacterHolder.character.baseMatrix);
                        fromCharacterHolder = csFirstCharHolder;
                        matrixFrom = csFirstSnapMatrix;
                    }
                    else if (csSecondSnapMatrix != null && csFirstSnapMatrix == null)
                    {
                        toCharacterHolder = csFirstCharHolder;
                        matrixTo = new ReferenceMatrix(toCharacterHolder.character.baseMatrix);
                        fromCharacterHolder = csSecondCharHolder;
                        matrixFrom = csSecondSnapMatrix;
                    }

                    // Negating rows 2 and 3 keeps the determinant sign, a 180-degree turn about
                    // row 1. The same negation is applied again below, so on this path the two
                    // cancel and the base matrix is used unchanged.
                    if (matrixTo != null)
                    {
                        matrixTo.matrix.M21 = -matrixTo.matrix.M21;
                        matrixTo.matrix.M22 = -matrixTo.matrix.M22;
                        matrixTo.matrix.M23 = -matrixTo.matrix.M23;
                        matrixTo.matrix.M31 = -matrixTo.matrix.M31;
                        matrixTo.matrix.M32 = -matrixTo.matrix.M32;
                        matrixTo.matrix.M33 = -matrixTo.matrix.M33;
                    }
                }
            }

            // Runs on both paths. Only for a picked pair does it leave the target's rows 2 and 3
            // negated, turning the target so the two surfaces face each other.
            if (matrixTo != null)
            {
                matrixTo.matrix.M21 = -matrixTo.matrix.M21;
                matrixTo.matrix.M22 = -matrixTo.matrix.M22;
                matrixTo.matrix.M23 = -matrixTo.matrix.M23;
                matrixTo.matrix.M31 = -matrixTo.matrix.M31;
                matrixTo.matrix.M32 = -matrixTo.matrix.M32;
                matrixTo.matrix.M33 = -matrixTo.matrix.M33;
            }

            // The target character must differ from the source character, because a character
            // cannot be laid onto itself.
            if (matrixTo != null 
                && matrixFrom != null
                && toCharacterHolder != null 
                && toCharacterHolder != fromCharacterHolder)
            {
                if (positionOnly)
                {
                    // The source takes the target's 3x3 part and keeps its own translation, so
                    // inverse(to) * from becomes a pure shift. With the target at (0,5,0) and the
                    // source at (2,0,0), the character moves by (2,-5,0) with its rotation
                    // unchanged.
                    matrixFrom.matrix.M11 = matrixTo.matrix.M11;
                    matrixFrom.matrix.M12 = matrixTo.matrix.M12;
                    matrixFrom.matrix.M13 = matrixTo.matrix.M13;
                    matrixFrom.matrix.M21 = matrixTo.matrix.M21;
                    matrixFrom.matrix.M22 = matrixTo.matrix.M22;
                    matrixFrom.matrix.M23 = matrixTo.matrix.M23;
                    matrixFrom.matrix.M31 = matrixTo.matrix.M31;
                    matrixFrom.matrix.M32 = matrixTo.matrix.M32;
                    matrixFrom.matrix.M33 = matrixTo.matrix.M33;
                }
                else
                {
                    // Matrix is a value type, so csLocalMatrix holds the values from before these
                    // writes. The rows rotate: new row 1 is old row 2, row 2 is old row 3, and row
                    // 3 is old row 1.
                    Matrix csLocalMatrix = matrixTo.matrix;
                    matrixTo.matrix.M11 = csLocalMatrix.M21;
                    matrixTo.matrix.M12 = csLocalMatrix.M22;
                    matrixTo.matrix.M13 = csLocalMatrix.M23;
                    matrixTo.matrix.M21 = csLocalMatrix.M31;
                    matrixTo.matrix.M22 = csLocalMatrix.M32;
                    matrixTo.matrix.M23 = csLocalMatrix.M33;
                    matrixTo.matrix.M31 = csLocalMatrix.M11;
                    matrixTo.matrix.M32 = csLocalMatrix.M12;
                    matrixTo.matrix.M33 = csLocalMatrix.M13;

                    // The source gets the same row rotation, so both matrices use the same axis
                    // order before the snap alignment.
                    Matrix csLocalMatrix2 = matrixFrom.matrix;
                    matrixFrom.matrix.M11 = csLocalMatrix2.M21;
                    matrixFrom.matrix.M12 = csLocalMatrix2.M22;
                    matrixFrom.matrix.M13 = csLocalMatrix2.M23;
                    matrixFrom.matrix.M21 = csLocalMatrix2.M31;
                    matrixFrom.matrix.M22 = csLocalMatrix2.M32;
                    matrixFrom.matrix.M23 = csLocalMatrix2.M33;
                    matrixFrom.matrix.M31 = csLocalMatrix2.M11;
                    matrixFrom.matrix.M32 = csLocalMatrix2.M12;
                    matrixFrom.matrix.M33 = csLocalMatrix2.M13;

                    // The source matrix is replaced by the closest snapped alignment between the
                    // two before the character is moved.
                    matrixFrom.matrix = My3DUtil.ClosestSnapAlignBetween2Matrices(matrixTo.matrix, matrixFrom.matrix);
                }

                // The undo key covers only the moved character and is confirmed before its matrix
                // changes, so undo restores the earlier placement.
                ArrayList toComps = new ArrayList();
                toComps.Add(toCharacterHolder);
                undoRedoManager.CreateTemperaryCharacterManipulationKey("Lay on", toComps);
                undoRedoManager.ConfirmTemperaryKey();

                toCharacterHolder.changeFlags.transformed = true;
                // With row vectors, the point the target matrix describes is mapped back to local
                // space and then out through the source matrix, so that spot on the moved
                // character lands on the source subobject.
                Matrix matrixChar = toCharacterHolder.CharacterObject.baseMatrix * Matrix.Invert(matrixTo.matrix) * matrixFrom.matrix;
                // The combined product is regulated before it is stored through BaseMatrix.
                matrixChar = My3DUtil.RegulateMatrix(matrixChar);
                toCharacterHolder.CharacterObject.BaseMatrix = matrixChar;

                changeFlags.selectionChanged = true;
            }
        }

        /// <summary>
        /// FlipXYZ
        /// 
        /// Purpose:    Flip vertex, edge or polygon, plus characterholder and 
        ///             component according to the x, y or z axis.  
        ///             It is a macrotask of Flip and multiple fixed-axis mirror translate.  
        /// </summary>
        private void FlipXYZ()
        {
            // Nothing happens while UI processing is blocked or outside the five modeling modes.
            if (UIProcessBlocked) return;

            if (currentObjectMode != ObjectMode.body
                && currentObjectMode != ObjectMode.component
                && currentObjectMode != ObjectMode.polygon
                && currentObjectMode != ObjectMode.edge
                && currentObjectMode != ObjectMode.vertex)
                return;

            // The dialog is not opened while another operation is in progress.
            if (currentOperation != null)
                return;

            // The dialog gets this designer and the graphic window, so it can act on the current
            // selection while shown modally.
            FlipXYZOptionsDerived csFlipXYZOptions
                = new FlipXYZOptionsDerived(this, graphicWindow, null);

            graphicWindow.ShowDialog(csFlipXYZOptions);

            // After the dialog closes, selection and view redraws are forced and the present
            // target's view is flagged as changed, whatever the dialog did.
            changeFlags.selectionChanged = true;
            OnViewChanged();
            graphicWindow.selectedPresentTarget.changeFlags.viewChanged = true;

            graphicWindow.SetLastShortcutOperation("Common Modeling Shortcut Tools", "Flip XYZ");
        }
	}
}
