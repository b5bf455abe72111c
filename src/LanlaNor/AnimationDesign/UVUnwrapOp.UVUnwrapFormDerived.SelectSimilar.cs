/*
 * Selects every polygon whose UV layout resembles the UV islands that hold the currently selected
 * UV vertices. It first finds those source islands by flagging vertices, sorts them, and stores a
 * wrapper for each in selectSimilarSrcIslands. For each source island and each component it
 * gathers candidate edges and hands each one to UVIsland.SelectSimilar, which fills up to two
 * result tables per edge. The polygon keys of all results become the new polygon selection,
 * recorded under an undo key after switching to polygon mode. The generalFlag, generalFlag1 and
 * isOldPoly fields on vertices and polygons serve as scratch marks shared with the called search
 * code.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        partial class UVUnwrapFormDerived : UVUnwrapForm
        {
            /// <summary>
            /// Fires the search from the UV unwrap form. On success it replaces the model's polygon
            /// selection, and then updates the UV mappings and re-renders.
            /// </summary>
            public override void SelectSimilar()
            {
                // A source selection is required; with a null or empty list the user gets a
                // message and nothing else changes.
                if (selectedUVVerticesInternal == null || selectedUVVerticesInternal.Count == 0)
                {
                    operation.graphicWindow.myMessageBox.Show("Please select source UV island first.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                var uvSrcIslands = new ArrayList();
                // For each island, its own vertex flags are cleared and then every selected vertex
                // is flagged. The island counts as a source if any of its vertices ends up
                // flagged, that is, if it holds at least one selected vertex.
                foreach (UVIsland island in uvIslands)
                {
                    foreach (UVVertex v in island.uvVertices)
                    {
                        v.generalFlag = false;
                    }
                    foreach (UVVertex v in selectedUVVerticesInternal)
                    {
                        v.generalFlag = true;
                    }
                    var flag = false;
                    foreach (UVVertex v in island.uvVertices)
                    {
                        if (v.generalFlag)
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (flag) uvSrcIslands.Add(island);

                }
                if (uvSrcIslands.Count > 0)
                {
                    // The order set by UVIsland.SortByNumPolyClass decides the order in which
                    // source islands are searched and stored below; a single island needs no sort.
                    if (uvSrcIslands.Count > 1)
                        uvSrcIslands.Sort(new UVIsland.SortByNumPolyClass());
                    // Rebuilt from scratch on each call, with one wrapper per source island in
                    // sorted order.
                    selectSimilarSrcIslands.Clear();
                    foreach (UVIsland island in uvSrcIslands)
                    {
                        selectSimilarSrcIslands.Add(new SimilarSelectSrcIsland(island));
                    }
                    // The catch below swallows every Exception, so the cursor restore after it
                    // also runs when the search fails.
                    var oldCursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    try
                    {

                        // isOldPoly is cleared on all polygons and then set on the source islands'
                        // polygons before any search; matched polygons join this mark at the end.
                        foreach (Component component in components)
                        {
                            foreach (Polygon poly in component.ar_Polys)
                            {
                                poly.isOldPoly = false;
                            }
                        }
                        foreach (UVIsland island in uvSrcIslands)
                        {
                            foreach (Polygon poly in island.polys)
                            {
                                poly.isOldPoly = true;
                            }
                        }
                        // Holds one entry per source island that produced at least one match, and
                        // each entry is a list of result hashtables.
                        ArrayList lisHashIAtomAndTags = new ArrayList();
                        for (int ic = 0; ic < uvSrcIslands.Count; ic++)
                        {
                            UVIsland srcIsland = (UVIsland)uvSrcIslands[ic];
                            var ar_Vertices = new ArrayList();

                            // ar_Vertices gathers the source island's UV edges that are polygon
                            // edges with only one adjacent face, i.e. the open border of the
                            // island, and is passed to the search.
                            foreach (UVEdge border in srcIsland.uvEdges)
                            {
                                if (border.isPolygonEdge)
                                {
                                    if (border.faceA == null || border.faceB == null)
                                        ar_Vertices.Add(border);
                                }
                            }
                            // generalFlag marks membership in the current source island and is
                            // reset for each source island.
                            foreach (Component component in components)
                            {
                                foreach (Polygon poly in component.ar_Polys)
                                {
                                    poly.generalFlag = false;
                                }
                            }
                            foreach (Polygon poly in srcIsland.polys)
                            {
                                poly.generalFlag = true;
                            }

                            // These six lists are appended in step, so index k in each refers to
                            // the same match; only hashIAtomAndTagsLists is read afterwards.
                            ArrayList hashIAtomAndTagsLists = new ArrayList();//resulting lists
                            ArrayList targetPolyCodes = new ArrayList();
                            ArrayList split1Codes = new ArrayList();
                            ArrayList split2Codes = new ArrayList();
                            ArrayList reverseLists = new ArrayList();
                            ArrayList mergeLists = new ArrayList();
                            foreach (Component component in components)
                            {
                                // Maps each polygon of this component, plus the source island's
                                // polygons (which may belong to another component), to a fresh
                                // PolygonShape. It is rebuilt per component and per source island.
                                Hashtable lisPolys = new Hashtable();
                                foreach (Polygon poly in component.ar_Polys)
                                {
                                    var shape = new PolygonShape(poly);
                                    lisPolys[poly] = shape;

                                }
                                foreach (Polygon poly in srcIsland.polys)
                                {
                                    var shape = new PolygonShape(poly);
                                    lisPolys[poly] = shape;
                                }
                                foreach (Polygon poly in component.ar_Polys)
                                {
                                    poly.generalFlag1 = false;
                                }
                                // listEdges and listFaceOppositeEdges are parallel lists. An
                                // island border edge is paired with its one existing face, and an
                                // edge added for the whole component is paired with null.
                                var listEdges = new ArrayList();
                                var listFaceOppositeEdges = new ArrayList();
                                foreach (UVIsland island in uvIslands)
                                {
                                    if (island.component == component)
                                    {
                                        foreach (UVEdge border in island.uvEdges)
                                        {
                                            if (border.isPolygonEdge)
                                            {
                                                if (border.faceA == null || border.faceB == null)
                                                {
                                                    // Takes whichever of faceA and faceB is set, which
                                                    // is the polygon on the island side of the open
                                                    // border.
                                                    Polygon otherFace = border.faceA != null ? border.faceA.uvPoly.poly : border.faceB.uvPoly.poly;
                                                    listEdges.Add(border.polyEdge);
                                                    listFaceOppositeEdges.Add(otherFace);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Unless confined, every mesh edge of the component is also tried,
                                // so border edges can appear twice. For example, 4 open border
                                // edges plus 12 component edges give 16 candidates, while confined
                                // mode gives 4.
                                if (!ConfineToSimilarIslandsOnly)
                                {
                                    foreach (Edge edge in component.ar_Edges)
                                    {
                                        listEdges.Add(edge);
                                        listFaceOppositeEdges.Add(null);
                                    }
                                }
                                for (int i = 0; i < listEdges.Count; i++)
                                {
                                    Edge edge = (Edge)listEdges[i];
                                    Polygon faceOppositeEdge = (Polygon)listFaceOppositeEdges[i];
                                    // Each edge search can fill two result slots in every array,
                                    // and a slot left null means no match for it.
                                    Hashtable[] lisPolysNew = new Hashtable[2], targetPolyLists = new Hashtable[2];
                                    Hashtable[] split1Lists = new Hashtable[2], split2Lists = new Hashtable[2];
                                    Hashtable[] reverseLisPolysNew = new Hashtable[2], mergeLisPolysNew = new Hashtable[2];
                                    UVIsland.SelectSimilar(this, SimilarWeight, IsSimilarSymmetrical, ConfineToSimilarIslandsOnly,
                                        edge, faceOppositeEdge, srcIsland, ar_Vertices, lisPolys,
                                        lisPolysNew, targetPolyLists, split1Lists, split2Lists, reverseLisPolysNew, mergeLisPolysNew);
                                    // Only slots with a match are kept, and all six arrays are
                                    // copied at the same index.
                                    for (int j = 0; j < 2; j++)
                                    {
                                        if (lisPolysNew[j] != null)
                                        {
                                            hashIAtomAndTagsLists.Add(lisPolysNew[j]);
                                            targetPolyCodes.Add(targetPolyLists[j]);
                                            split1Codes.Add(split1Lists[j]);
                                            split2Codes.Add(split2Lists[j]);
                                            reverseLists.Add(reverseLisPolysNew[j]);
                                            mergeLists.Add(mergeLisPolysNew[j]);
                                        }
                                    }
                                }
                            }
                            // A source island with no matches adds nothing, so lisHashIAtomAndTags
                            // can stay empty.
                            if (hashIAtomAndTagsLists.Count > 0)
                                lisHashIAtomAndTags.Add(hashIAtomAndTagsLists);
                        }
                        // When nothing matched, the selection is left as it was, but the cursor
                        // restore, UV update and render below still run.
                        if (lisHashIAtomAndTags.Count > 0)
                        {
                            //do the character holders
                            ArrayList characterHolders = new ArrayList();
                            // Each distinct character holder is listed once for the undo key,
                            // which is made before any polygon's selected flag changes.
                            foreach (Component component in components)
                            {
                                if (!characterHolders.Contains(component.characterHolder))
                                {
                                    characterHolders.Add(component.characterHolder);
                                }
                            }
                            operation.modelDesigner.undoRedoManager.CreatePolygonSelectionKey(characterHolders);
                            if (operation.modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.polygon)
                                operation.modelDesigner.CurrentObjectMode = ModelDesigner.ObjectMode.polygon;
                            // Every polygon is deselected first, so the matches replace the old
                            // selection, including the source polygons unless they matched.
                            foreach (Component component in components)
                            {
                                foreach (Polygon poly in component.ar_Polys)
                                {
                                    poly.selected = false;
                                }
                            }
                            foreach (ArrayList hashIAtomAndTags in lisHashIAtomAndTags)
                            {
                                foreach (Hashtable hashIAtomAndTag in hashIAtomAndTags)
                                {
                                    // Keys of each result table are the matched polygons. Hidden
                                    // or isolated-hidden ones are not selected, but they are still
                                    // marked isOldPoly.
                                    foreach (Polygon poly in hashIAtomAndTag.Keys)
                                    {
                                        if (!poly.hidden && !poly.isolatedHidden)
                                            poly.selected = true;
                                        poly.isOldPoly = true;
                                    }
                                }
                            }
                            foreach (Component component in components)
                            {
                                // Component sub-object selection is rebuilt from the polygon
                                // flags, and change flags are raised so the model designer picks
                                // up the new selection.
                                component.SynclonizeSelectionByPolygons();
                                component.changeFlags.subObjectSelectionChanged = true;
                            }
                            operation.modelDesigner.changeFlags.selectionChanged = true;
                        }
                    }
                    catch (Exception exc)
                    {
                        // Errors are shown only in debug mode and otherwise ignored, so selection
                        // changes made before the failure stay in place.
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            System.Windows.Forms.MessageBox.Show(exc.ToString());
                        }
                    }
                    this.Cursor = oldCursor;
                    // Runs after every search, whether or not anything matched.
                    UpdateMeshUVMappings();
                    FullRender();
                }
            }
        }
    }
}
