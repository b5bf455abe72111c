
/*
 * Fills two lists of radial menu items, one for edge selection and one for vertex selection, and
 * binds each item to a ModelDesigner selection method through an ApplyCommand delegate. When a
 * menu unit is entered, PickRadialMenuBaseOnContext picks the variant of that unit that matches
 * the designer's current object mode. GoToMenu makes that variant the current unit and keeps
 * parent links so the user can step back. OnItemCommandFired clears the current unit after a
 * command runs, and SetHotKeyString attaches display text for a hotkey to an item found by group
 * and item name.
 */
using SlimDX;


namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {

        public partial class RadialMenuManager : IRadialMenuProvider
        {
            /// <summary>
            /// Appends every edge selection item to selectionsEdgeGroupItems under
            /// selectionsEdgeGroupName, in the order they are listed here. Nothing here clears the
            /// list first, so it holds one copy of each item only if this runs once. Each
            /// constructor call gets the main form, the group name, two label strings, null, false,
            /// null, an ApplyCommand delegate and a final null, in that order.
            /// </summary>
            private void BuildSelectionsEdgeMenuItems()


            {
                // The delegate is built from a method group on this.modelDesigner, so it keeps
                // that designer instance as its target. The command then acts on that designer's
                // current selection whenever the item fires, not on the selection at the time the
                // menu was built.
                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                    "Inverse Selection",
                    "Inverse Selection",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.InverseEdgeSelection),
                    null));

                // Single Step Grow and Full Grow are bound to separate designer methods, so how
                // far the edge selection grows is decided there, not by this item.
                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                    "Single Step Grow",
                    "Single Step Grow",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.GrowEdgeSelectionSingleStep),
                    null));

                // The two label strings are identical for every edge item, while some vertex items
                // further down pass a shorter second string.
                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                    "Full Grow",
                    "Full Grow",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.GrowEdgeSelectionFull),
                    null));

                // A third growth variant for edges, bound to the symmetry-side grow method on the
                // designer.
                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                    "Grow Within Symmetry Side",
                    "Grow Within Symmetry Side",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.GrowEdgeSelectionWithinSymmetrySide),
                    null));


                //In Selected 
                //By Selected

                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                    "In Selected Vertices",
                    "In Selected Vertices",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectInVertexEdges),
                    null));

                // SelectInVertexEdges and SelectByVertexEdges are also bound in the vertex group
                // below. Both menus therefore call the same designer methods, and a change to
                // either method affects both menus.
                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                    "By Selected Vertices",
                    "By Selected Vertices",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectByVertexEdges),
                    null));

                //Open

                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                    "Open Edges",
                    "Open Edges",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectOpenEdges),
                    null));

                //Empty

                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                    "Edges In Empty Faces",
                    "Edges In Empty Faces",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectEmptyPolyEdges),
                    null));

                //Slash

                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                    "Slash Edges",
                    "Slash Edges",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectSlashEdges),
                    null));

                //Creased

                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                    "Crease Edges",
                    "Crease Edges",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectCreasedEdges),
                    null));

                //Subd Crease

                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                    "Subd Crease Edges",
                    "Subd Crease Edges",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectSubdCreaseEdges),
                    null));

                //Hard

                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                    "Hard Edges",
                    "Hard Edges",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectHardEdges),
                    null));

                //UV Seam
                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                    "UV Seam Edges",
                    "UV Seam Edges",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.UVSeamEdgesSelect),
                    null));

                //Symmetry Edges
                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                    "Along Symmetry Center",
                    "Along Symmetry Center",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectSymmetryCenterEdges),
                    null));

                // From here on the item blocks are indented differently from the ones above, but
                // they are still appended to the same edge list.
                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                   (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                   "Ring Select",
                   "Ring Select",
                   null, false, null,
                   new RadialMenuUnit.ApplyCommand(this.modelDesigner.RingSelectEdges),
                   null));

                // This item and the next act on the current edge selection and select polygons,
                // even though they sit in the edge group.
                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                  (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                  "Polys In Selected Edges",
                  "Polys In Selected Edges",
                  null, false, null,
                  new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectPolysInSelectedEdges),
                  null));

                // Paired with the item above; the "In" and "By" variants are separate designer
                // methods, so the difference between them is defined there.
                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                  (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                  "Polys By Selected Edges",
                  "Polys By Selected Edges",
                  null, false, null,
                  new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectPolysBySelectedEdges),
                  null));

                // This item and the next derive vertices or polygons from the area enclosed by the
                // edge selection. Both are appended last, so they come after every other edge item
                // in list order.
                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                  (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                  "Verts Inside Selected Edges",
                  "Verts Inside Selected Edges",
                  null, false, null,
                  new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectVerticesInsideEdgeSelection),
                  null));

                // Last edge item; the method ends without any further setup of the group.
                selectionsEdgeGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                  (this.modelDesigner.mainForm, selectionsEdgeGroupName,
                  "Polys Inside Selected Edges",
                  "Polys Inside Selected Edges",
                  null, false, null,
                  new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectPolygonsInsideEdgeSelection),
                  null));


            }

            /// <summary>
            /// Appends the vertex selection items to selectionsMeshVertexGroupItems under
            /// selectionsMeshVertexGroupName, following the same constructor pattern as the edge
            /// list. Like the edge builder, it only appends, so calling it again would add a second
            /// copy of every item.
            /// </summary>
            private void BuildSelectionsVertexMenuItems()
            {
                //(Selections Verts)
                selectionsMeshVertexGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsMeshVertexGroupName,
                    "Inverse Selection",
                    "Inverse Selection",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.InverseVertexSelection),
                    null));

                // The growth commands for vertices go to vertex-specific designer methods, unlike
                // the edge items above, which share nothing with these three.
                selectionsMeshVertexGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsMeshVertexGroupName,
                    "Single Step Grow",
                    "Single Step Grow",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.GrowVertexSelectionSingleStep),
                    null));

                selectionsMeshVertexGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsMeshVertexGroupName,
                    "Full Grow",
                    "Full Grow",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.GrowVertexSelectionFull),
                    null));

                // Grows the vertex selection only within one symmetry side, using the designer's
                // vertex variant of that operation.
                selectionsMeshVertexGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsMeshVertexGroupName,
                    "Grow Within Symmetry Side",
                    "Grow Within Symmetry Side",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.GrowVertexSelectionWithinSymmetrySide),
                    null));


                // The bound method name is used exactly as it is spelled on the designer; renaming
                // either side breaks this delegate at compile time.
                selectionsMeshVertexGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsMeshVertexGroupName,
                    "Along Symmetry Center",
                    "Along Symmetry Center",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelecteSymmetryCenterVertices),
                    null));


                //All 2-edge
                selectionsMeshVertexGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsMeshVertexGroupName,
                    "All 2-Edge Vertices",
                    "All 2-Edge Vertices",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectAll2EdgeVertices),
                    null));

                // Sits beside the "All 2-Edge Vertices" item above and is bound to a different
                // designer method.
                selectionsMeshVertexGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsMeshVertexGroupName,
                    "Closed 2-Edge Vertices",
                    "Closed 2-Edge Vertices",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectClosed2EdgeVertices),
                    null));



                //In Selected 
                //By Selected
                selectionsMeshVertexGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsMeshVertexGroupName,
                    "Edges In Selected Vertices",
                    "Edges In Selected Verts",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectInVertexEdges),
                    null));

                // The first label here differs from the second ("Vertices" against "Verts"). Any
                // lookup by item name has to use whichever string RetrieveItem compares against.
                selectionsMeshVertexGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsMeshVertexGroupName,
                    "Edges By Selected Vertices",
                    "Edges By Selected Verts",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectByVertexEdges),
                    null));

                // From this vertex menu, this item and the next select polygons from the vertex
                // selection, as the edge items for "In" and "By" did for edges.
                selectionsMeshVertexGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                   (this.modelDesigner.mainForm, selectionsMeshVertexGroupName,
                   "Polygons In Selected Vertices",
                   "Polys In Selected Verts",
                   null, false, null,
                   new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectPolysInSelectedVertices),
                   null));

                // Last vertex item; the order of the Add calls is the only ordering this method
                // sets.
                selectionsMeshVertexGroupItems.Add(new RadialMenuUnit.RadialMenuItem
                    (this.modelDesigner.mainForm, selectionsMeshVertexGroupName,
                    "Polygons By Selected Vertices",
                    "Polys By Selected Verts",
                    null, false, null,
                    new RadialMenuUnit.ApplyCommand(this.modelDesigner.SelectPolysBySelectedVertices),
                    null));

            }

            /// <summary>
            /// Resolves a menu unit to the concrete unit to show. A null input returns null. A unit
            /// with no representingOperations, or an empty list, is returned as it is. Otherwise
            /// the result is the first entry whose elementType matches the current object mode. If
            /// no entry matches, or the mode has no case in the switch, the result stays null. For
            /// example, a unit whose operations are [Object, Edge] yields the Edge entry in edge
            /// mode and null in polygon mode.
            /// </summary>
            public RadialMenuUnit PickRadialMenuBaseOnContext(RadialMenuUnit radialMenuUnit)
            {
                // Starts as null so that every path without a match falls through to returning
                // null.
                RadialMenuUnit foundMenuUnit = null;

                {

                    if (radialMenuUnit != null)
                    {
                        // A non-empty representingOperations list marks the unit as a container of
                        // mode-specific variants, not as a menu to show directly.
                        if (radialMenuUnit.representingOperations != null && radialMenuUnit.representingOperations.Count > 0)
                        {
                            switch (this.modelDesigner.currentObjectMode)
                            {
                                // Body mode maps to the Object element type, and each case scans
                                // for the first variant whose type matches.
                                case ModelDesigner.ObjectMode.body:
                                    foreach (RadialMenuUnit foundMenuUnitItem in radialMenuUnit.representingOperations)
                                    {
                                        if (foundMenuUnitItem.elementType == RadialMenuUnit.ElementType.Object)
                                        {
                                            foundMenuUnit = foundMenuUnitItem;
                                            // This break leaves only the foreach, so a later entry
                                            // of the same type is never considered. The break
                                            // after the loop then leaves the switch.
                                            break;
                                        }
                                    }
                                    break;

                                // Component mode maps to the Mesh element type, not to a
                                // component-named type.
                                case ModelDesigner.ObjectMode.component:
                                    foreach (RadialMenuUnit foundMenuUnitItem in radialMenuUnit.representingOperations)
                                    {
                                        if (foundMenuUnitItem.elementType == RadialMenuUnit.ElementType.Mesh)
                                        {
                                            foundMenuUnit = foundMenuUnitItem;
                                            break;
                                        }
                                    }

                                    break;

                                // Polygon mode takes the first variant typed Polygon.
                                case ModelDesigner.ObjectMode.polygon:
                                    foreach (RadialMenuUnit foundMenuUnitItem in radialMenuUnit.representingOperations)
                                    {
                                        if (foundMenuUnitItem.elementType == RadialMenuUnit.ElementType.Polygon)
                                        {
                                            foundMenuUnit = foundMenuUnitItem;
                                            break;
                                        }
                                    }
                                    break;

                                // Edge mode takes the first variant typed Edge.
                                case ModelDesigner.ObjectMode.edge:
                                    foreach (RadialMenuUnit foundMenuUnitItem in radialMenuUnit.representingOperations)
                                    {
                                        if (foundMenuUnitItem.elementType == RadialMenuUnit.ElementType.Edge)
                                        {
                                            foundMenuUnit = foundMenuUnitItem;
                                            break;
                                        }
                                    }
                                    break;

                                case ModelDesigner.ObjectMode.vertex:

                                    // Vertex mode depends on the current character. With no
                                    // character, or with one flagged isMeshObject, the Vertex
                                    // variant is used; for any other character the Blank variant
                                    // is chosen instead.
                                    if (this.modelDesigner.CharacterCurrent == null || this.modelDesigner.CharacterCurrent.isMeshObject)
                                    {

                                        foreach (RadialMenuUnit foundMenuUnitItem in radialMenuUnit.representingOperations)
                                        {
                                            if (foundMenuUnitItem.elementType == RadialMenuUnit.ElementType.Vertex)
                                            {
                                                foundMenuUnit = foundMenuUnitItem;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For a non-mesh character in vertex mode, the search
                                        // looks for a Blank variant; if none exists, the method
                                        // returns null.
                                        foreach (RadialMenuUnit foundMenuUnitItem in radialMenuUnit.representingOperations)
                                        {

                                            if (foundMenuUnitItem.elementType == RadialMenuUnit.ElementType.Blank)
                                            {
                                                foundMenuUnit = foundMenuUnitItem;
                                                break;
                                            }
                                        }

                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // A leaf unit with no variants is shown directly, whatever the object
                            // mode is.
                            foundMenuUnit = radialMenuUnit;
                        }
                    }
                }
                return foundMenuUnit;
            }


            /// <summary>
            /// Switches the current menu to the variant that PickRadialMenuBaseOnContext resolves.
            /// If nothing resolves, CurrentRadialMenuUnit is left unchanged, so a failed lookup
            /// keeps the user where they are.
            /// </summary>
            private void GoToMenu(RadialMenuUnit radialMenuUnit, bool isToParent)
            {
                RadialMenuUnit foundMenuUnit = PickRadialMenuBaseOnContext(radialMenuUnit);

                if (foundMenuUnit != null)
                {
                    // Going forward records the current unit as the new unit's parent, which is
                    // the link used to step back later. If CurrentRadialMenuUnit is null at that
                    // moment, for example right after OnItemCommandFired, the new unit gets no
                    // parent.
                    if (isToParent == false)
                    {
                        foundMenuUnit.parent = this.CurrentRadialMenuUnit;
                    }
                    else
                    {
                        // Going back clears the parent link of the unit being left; the unit being
                        // returned to keeps its own parent link. The null check covers stepping
                        // back when no menu is current.
                        if (this.CurrentRadialMenuUnit != null)
                        {
                            this.CurrentRadialMenuUnit.parent = null;
                        }
                    }

                    // The current unit is replaced only after the parent links have been updated,
                    // so the old current unit is still reachable in the steps above.
                    this.CurrentRadialMenuUnit = foundMenuUnit;
                }

            }

            /// <summary>
            /// A non-null operation is cast to StreamLineTool and fired with the menu unit; an
            /// operation of another runtime type makes the cast throw InvalidCastException. A null
            /// operation instead asks the streamline engine to activate its last used tool for the
            /// same unit.
            /// </summary>
            private void ExecuteStreamLineTool(ShortCutOperation streamLineTool, RadialMenuUnit rmu)
            {
                if (streamLineTool != null)
                {
                    this.modelDesigner.streamLineEngine.FireStreamLineTool((StreamLineTool)streamLineTool, rmu);
                }
                else
                {
                    this.modelDesigner.streamLineEngine.ActivateLastUsedStreamLineTool(rmu);

                }
            }

            /// <summary>
            /// Clearing the current unit means the next forward GoToMenu starts a fresh chain with
            /// a null parent, so a later step back cannot return to the menu that just fired.
            /// </summary>
            private void OnItemCommandFired()
            {
                this.CurrentRadialMenuUnit = null;
            }

            /// <summary>
            /// Looks up an item through RetrieveItem by group and item name and stores the text in
            /// its hotkeyString. If no item is found, the call does nothing and raises no error.
            /// Only the display string is set here; no key binding is created.
            /// </summary>
            public void SetHotKeyString(string groupName, string menuItemName, string hotkeyString)
            {
                RadialMenuUnit.RadialMenuItem menuItem = RetrieveItem(groupName, menuItemName);

                if (menuItem != null)
                {
                    menuItem.hotkeyString = hotkeyString;
                }
            }
        }
    }
}
