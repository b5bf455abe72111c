/*
 * Deletes polygons from editable mesh components with undo support, and provides two polygon-mode
 * shortcut handlers that run a self-boolean as a union or as a split. RemovePolygonsInternalCore
 * works in two phases. First it gathers, per character, the components that have polygons to
 * delete and the polygons around them, falling back to the highlighted polygon when nothing
 * qualifies. It then opens a temporary undo key from those lists, deletes polygons component by
 * component while rendering is blocked, and confirms or rolls back that key. Vertex smooth-group
 * info is recorded before the deletion, applied after each partial deletion, and cleared at the
 * end.
 */
using LanlaNor;
using System.Collections;
using System.Linq;
using SlimDX;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner:IVertexSelector
    {
        void RemovePolygonsInternalCore(bool deleteIsolatedVertices, Component componentIn, ArrayList polysIn)
        {

            if (characterCurrent == null || !characterCurrent.isMeshObject)
                return;


            // These three lists are parallel: entry j of each refers to the same character.
            // aff_oriComps[j] is a list of components, and aff_strayVertexs[j] is a list of
            // polygon lists, one per component in the same order. Despite the name, the code fills
            // the inner lists with Polygon objects.
            ArrayList aff_targChars = new ArrayList();
            ArrayList aff_oriComps = new ArrayList();
            ArrayList aff_strayVertexs = new ArrayList();
           
            // When a component is passed in, only the character that owns it is processed.
            foreach (CharacterHolder character in this.AllSelectedEditableMeshCharacters)
                if(componentIn == null || character == componentIn.characterHolder)
                {
                    ArrayList cache_targCompArray = new ArrayList();
                    ArrayList cache_strayVertexsArray = new ArrayList();

                    foreach (Component comp1 in character.components)
                        if(!comp1.Disabled)
                        {

                            Component comp = comp1;

                            // A subdivided component is swapped for its base mesh, so polygons are
                            // deleted from the base. The subdivision is regenerated further down.
                            if (comp.Subdivided)
                                comp = comp.baseMeshComponent;


                            if (componentIn == null || comp == componentIn)
                            {
                                ArrayList polysToBeDeleted = new ArrayList();
                                foreach (Polygon poly in comp.ar_Polys)
                                    if (poly.selected && !poly.hidden)
                                        polysToBeDeleted.Add(poly);

                                // When the caller supplies a component, its explicit polygon list
                                // replaces the selection-based list built just above.
                                if (componentIn != null)
                                    polysToBeDeleted = polysIn;

                                if (polysToBeDeleted.Count > 0)
                                {
                                    cache_targCompArray.Add(comp);
                                    // Clears generalFlag on every polygon of the component so that
                                    // only the marks set by this pass count.
                                    foreach (BasePolygon poly1 in comp.ar_Polys)
                                    {
                                        Polygon poly = (Polygon)poly1;
                                        poly.generalFlag = false;
                                    }

                                    ArrayList affectedVertexs = new ArrayList();
                                    cache_strayVertexsArray.Add(affectedVertexs);


                                    // Marks every polygon on either side of any edge that touches
                                    // a vertex of a polygon being deleted. This set includes the
                                    // deleted polygons themselves.
                                    foreach (Polygon poly            in polysToBeDeleted)
                                        foreach (Vertex vertex            in BasePolygon.GetVertexArray(poly))
                                            foreach (Edge edge            in BaseVertex.GetEdgeArray(vertex))
                                            {
                                                if (BaseEdge.GetPolyA(edge) != null) BaseEdge.GetPolyA(edge).generalFlag = true;
                                                if (BaseEdge.GetPolyB(edge) != null) BaseEdge.GetPolyB(edge).generalFlag = true;
                                            }




                                    foreach (Polygon poly in comp.ar_Polys)
                                    {
                                        // With symmetry on and a valid axis (symmetryAxis greater
                                        // than -1), every polygon of the component is collected,
                                        // not only the flagged neighbours.
                                        if (poly.generalFlag || (IsSymmetryFlagOn && comp.symmetryAxis > -1))
                                        {
                                            affectedVertexs.Add(poly);
                                        }

                                    }



                                }
                            }
                        }

                    // A character is recorded only if at least one of its components has polygons
                    // to delete, which keeps the three lists aligned.
                    if (cache_targCompArray.Count > 0)
                    {
                        aff_targChars.Add(character);
                        aff_oriComps.Add(cache_targCompArray);
                        aff_strayVertexs.Add(cache_strayVertexsArray);
                    }
                }


            Polygon tempSelectedPoly = null;
            // Fallback for the generic call only. If no selection qualified, the polygon under the
            // highlight is deleted instead.
            if (aff_targChars.Count == 0 && streamLineEngine.HighlightedPoly != null && componentIn == null)
            {
                ArrayList cache_targCompArray = new ArrayList();
                ArrayList cache_strayVertexsArray = new ArrayList();

                Polygon poly1 = streamLineEngine.HighlightedPoly;

                // A polygon on a subdivided mesh is mapped to its top parent polygon, so the
                // deletion acts on the base mesh.
                if (poly1.component.subdivisionParentComponent != null)
                    poly1 = Polygon.GetTopSubParentPoly(poly1);

               tempSelectedPoly = poly1;
               // Marking it selected lets the deletion filter below, which reads poly.selected,
               // pick it up.
               poly1.selected = true;

                Component comp = poly1.component;

                ArrayList polysToBeDeleted = new ArrayList();
                polysToBeDeleted.Add(poly1);
                cache_targCompArray.Add(comp);
                foreach (BasePolygon poly11 in comp.ar_Polys)
                {
                    Polygon poly = (Polygon)poly11;
                    poly.generalFlag = false;
                }

                ArrayList affectedVertexs = new ArrayList();
                cache_strayVertexsArray.Add(affectedVertexs);


                foreach (Polygon poly in polysToBeDeleted)
                    foreach (Vertex vertex in BasePolygon.GetVertexArray(poly))
                        foreach (Edge edge in BaseVertex.GetEdgeArray(vertex))
                        {
                            if (BaseEdge.GetPolyA(edge) != null) BaseEdge.GetPolyA(edge).generalFlag = true;
                            if (BaseEdge.GetPolyB(edge) != null) BaseEdge.GetPolyB(edge).generalFlag = true;
                        }




                foreach (Polygon poly in comp.ar_Polys)
                {
                    if (poly.generalFlag || (IsSymmetryFlagOn && comp.symmetryAxis > -1))
                    {
                        affectedVertexs.Add(poly);
                    }

                }

                aff_targChars.Add(comp.characterHolder);
                aff_oriComps.Add(cache_targCompArray);
                aff_strayVertexs.Add(cache_strayVertexsArray);
            }

            // Nothing to delete, so no undo key is opened and the cursor is left unchanged.
            if (aff_targChars.Count == 0) return;



            bool hasVertexSelected = false;
            foreach (ArrayList comps in aff_oriComps)
                foreach (Component comp in comps)
                {
                    foreach (Vertex vertex in comp.ar_Vertexs)
                    {
                        bool allpolyselected = true;
                        foreach(Polygon poly in BaseVertex.GetAllPolysFromSmoothGroups(vertex))
                            if(!poly.selected || poly.hidden)
                            {
                                allpolyselected = false;
                                break;
                            }

                        if (allpolyselected)
                        {
                            hasVertexSelected = true;
                            break;
                        }
                    }

                    if (hasVertexSelected)
                        break;
                }



            // The previous cursor is restored at the very end, after the try/catch.
            Cursor cursorPrev = mainForm.Cursor;
            mainForm.Cursor = Cursors.WaitCursor;

            UndoRedoManager.UndoRedoFlags recordFlags = new UndoRedoManager.UndoRedoFlags();

            // With symmetry on, the undo record is told not to clear vertex symmetry info.
            if (IsSymmetryFlagOn)
                recordFlags.vertexSymmetryInfoClearingSuppressed = true;


            // The temporary polygon is unselected while the undo snapshot is taken, so restoring
            // it brings the polygon back unselected. It is reselected right after so the deletion
            // loop still finds it.
            if (tempSelectedPoly != null)
                tempSelectedPoly.selected = false;

            undoRedoManager.CreateTemperaryRemovePolygonKey(aff_targChars, aff_oriComps,aff_strayVertexs, recordFlags);

            if (tempSelectedPoly != null)
                tempSelectedPoly.selected = true;

            // Saves smooth-group info per component before the geometry changes.
            // ApplyVertexSmoothGroupInfoRecord restores it after each partial deletion.
            foreach (ArrayList comps in aff_oriComps)
                Component.RecordVertexSmoothGroupInfoRecord(comps);
            


            // Makes polysIn the exact selection, because the deletion loop chooses polygons by
            // their selected flag.
            if (componentIn != null)
                componentIn.MergePolygonSelection(polysIn, SelectionOperator.replace);


            // Rendering stays blocked for the whole edit and is unblocked after the try/catch,
            // whether or not an exception occurred.
            graphicWindow.renderBlocked = true;

            try
            {
                // Set when any component actually loses polygons. It decides between confirming
                // and discarding the temporary undo key.
                bool actionCarriesOut = false;
                for (int j = 0; j < aff_targChars.Count; j++)
                {
                    CharacterHolder character = (CharacterHolder)aff_targChars[j];
                    foreach(Component ori_comp in (ArrayList)aff_oriComps[j])
                    {
                        ArrayList deletePolys = new ArrayList();
                        foreach (Polygon poly in ori_comp.ar_Polys)
                        {
                            // Hidden polygons are deleted only on the explicit-component path,
                            // where the selection was just set from polysIn.
                            if(poly.selected && (!poly.hidden || componentIn != null))
                                deletePolys.Add(poly);
                        }


                        if (deletePolys.Count > 0)
                        {
                            actionCarriesOut = true;
                            // Deleting every polygon empties the component outright instead of
                            // calling Util.RemovePolygons.
                            if (deletePolys.Count == ori_comp.totalNumPolys)
                            {
                               
                                if (!deleteIsolatedVertices)
                                {
                                    // To keep vertices, the isolated-vertex array grows by the
                                    // vertex count. Each non-null vertex is copied in and marked
                                    // isolated, then the array is tidied before Clear.
                                    ori_comp.ExpandISOVertexArray(ori_comp.totalNumVertexs);
                                    foreach (Vertex tempV in ori_comp.ar_Vertexs)
                                    {
                                        if (tempV != null)
                                        {
                                            ori_comp.AddISOVertexIntoArrayFromVertexArray(tempV);
                                            Vertex.MakeAsIsolated(tempV);
                                        }

                                    }

                                    ori_comp.TidyUpISOVertexArray();
                                }


                               
                                ori_comp.Clear(false);
                                
                            }
                            else
                            {
                                // Where normals were edited before the operation and the cut
                                // setting asks for it, the vertices around each deleted polygon
                                // are flagged as having modified normals.
                                if(ori_comp.normalsModifiedBeforeOperation && Util.CutChangesCustomNormals)
                                {
                                    foreach(Polygon poly in deletePolys)
                                        BasePolygon.SetSurroundingVerticesNormalModifyFlags(poly);
                                }
                              



                                bool createLeftISOVertexs = true;
                                // Counts the deleted polygons on each side of the symmetry axis.
                                // For example, 3 negative-side and 1 positive-side polygon make
                                // createLeftISOVertexs false. A tie keeps it true. Polygons on
                                // neither side are not counted.
                                if (IsSymmetryFlagOn && ori_comp.symmetryAxis > -1)
                                {
                                    int numRightPolys = 0;
                                    int numLeftPolys = 0;
                                    foreach (Polygon poly in deletePolys)
                                    {
                                        if (BasePolygon.IsSymmetricalPositive(poly))
                                            numRightPolys++;
                                        else if (BasePolygon.IsSymmetricalNegative(poly))
                                            numLeftPolys++;
                                    }

                                    if (numLeftPolys > numRightPolys)
                                        createLeftISOVertexs = false;

                                }


                                ArrayList ISOVertexs,strayVertexsInSide;
                                
                                // Util.RemovePolygons returns through ISOVertexs the vertices that
                                // the deletion leaves without polygons.
                                Util.RemovePolygons(ori_comp, deletePolys, out ISOVertexs, out strayVertexsInSide);

                                 


                                
                                // Same isolated-vertex handling as the whole-component case,
                                // limited to the vertices this removal left behind.
                                if (!deleteIsolatedVertices)
                                {
                                    ori_comp.ExpandISOVertexArray(ISOVertexs.Count);
                                    foreach (Vertex tempV in ISOVertexs)
                                    {
                                        if (tempV != null)
                                        {
                                            ori_comp.AddISOVertexIntoArrayFromVertexArray(tempV);
                                            Vertex.MakeAsIsolated(tempV);
                                        }

                                    }

                                    ori_comp.TidyUpISOVertexArray();
                                }

                                
                                Util.WeldOverlapEdges(ori_comp);




                                // Rebuilds the mirrored side, using the side decided by the
                                // polygon count above.
                                if (IsSymmetryFlagOn && ori_comp.symmetryAxis > -1)
                                    Util.RebuildSymmetrySide(ori_comp,createLeftISOVertexs);

                                
                                // The mesh is rebuilt before the selection is synchronised, so the
                                // selection sync works on the updated polygons.
                                ori_comp.UpdateMesh();

                                ori_comp.SynclonizeSelectionByPolygons();



                                
                                Component.ApplyVertexSmoothGroupInfoRecord(ori_comp, IsSymmetryFlagOn);

                                // Without symmetry mode, symmetry info is discarded after the
                                // edit.
                                if (!IsSymmetryFlagOn)
                                    Component.ClearSymmetryInfo(ori_comp);


                                // Regenerates the subdivision at the component's stored level, but
                                // only if the base mesh still has vertices.
                                if (ori_comp.subdivisionComponent != null && ori_comp.totalNumVertexs > 0)
                                {
                                    Component.SubDivideComponent(ori_comp, ori_comp.subdivisionLevel);
                                }
                            }

                            ori_comp.selected = false;
                            // An emptied base mesh that still has a subdivision component is
                            // cleared and subdivided at level 0. The character slot whose
                            // baseMeshComponent is this component is then pointed back at the base
                            // component.
                            if (ori_comp.totalNumVertexs == 0 && ori_comp.subdivisionComponent != null)
                            {
                                ori_comp.Clear(false);
                                ori_comp.selected = false;
                                Component new_comp;
                                Component.SubDivideComponent(ori_comp, 0, out new_comp);
                                for(int k = 0; k < ori_comp.characterHolder.components.Count;k++)
                                {
                                    if(((Component)ori_comp.characterHolder.components[k]).baseMeshComponent == ori_comp)
                                    {
                                        ori_comp.characterHolder.components[k] = ori_comp;
                                        break;
                                    }
                                }
                                
                                ori_comp.UpdateMesh();
                            }
                        }






                    }




                    // Each processed character's profile data is recomputed after all its
                    // components are edited.
                    character.ComputeProfileData();

                }

                // Confirms the undo key only if something was deleted. Otherwise it restores from
                // the key, and it does the same on any exception.
                if (actionCarriesOut)
                {
                    undoRedoManager.ConfirmTemperaryKey();
                    undoRedoManager.RemoveRedundantData();
                    changeFlags.selectionChanged = true;
                }
                else
                    undoRedoManager.RecoverFromTemperaryKey();

            }
            catch (Exception e2)
            {
                // The exception text is shown only in debug mode. In every case the edit is rolled
                // back through the undo key.
                if (AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(e2.ToString());


                undoRedoManager.RecoverFromTemperaryKey();
            }

            graphicWindow.renderBlocked = false;
            changeFlags.selectionChanged = true;

            // Drops the smooth-group records saved before the deletion, for every affected
            // character.
            foreach(CharacterHolder character in aff_targChars)
                Component.ClearVertexSmoothGroupInfoRecord(character.components);


            mainForm.Cursor = cursorPrev;
             
        }


        /// <summary>
        /// Ignored while UI processing is blocked or outside polygon mode. Otherwise it runs
        /// SelfBoolean with false and null arguments, then registers the operation as the last
        /// polygon shortcut.
        /// </summary>
        void SelfBoolean_Union()
        {
            if (this.UIProcessBlocked)
                return;

            if (this.currentObjectMode != ObjectMode.polygon)
                return;

            this.SelfBoolean(false,null,null);

            

            graphicWindow.SetLastShortcutOperation("Polygon Shortcut Tools", "Selfboolean(Union)");
        }

        /// <summary>
        /// Same guards and shortcut registration as the union handler, but it passes true to
        /// SelfBoolean.
        /// </summary>
        void SelfBoolean_Split()
        {
            if (this.UIProcessBlocked)
                return;

            if (this.currentObjectMode != ObjectMode.polygon)
                return;

            this.SelfBoolean(true,null,null);

            graphicWindow.SetLastShortcutOperation("Polygon Shortcut Tools", "Selfboolean(Split)");
        }
    }
}
