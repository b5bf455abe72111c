/*
 * Rotates the vertex and edge order of selected four-sided polygons, taking quads that pass
 * Polygon.IsQuadConvex when concave is true and those that pass Polygon.IsQuadConcave otherwise.
 * Candidates are collected into five parallel ArrayLists (characters, components, undo polygon
 * lists, working polygon lists, per-component flags) that must stay index-aligned, because the
 * apply loop reads them back by the same i and j. If no selected quad qualifies, the highlighted
 * polygon is used instead. An undo key is recorded before any polygon is changed, and vertex
 * smooth-group info is recorded before the rotation, reapplied after each component's mesh update
 * and cleared at the end. The two small methods run TurnPolygonFlow and record the last shortcut
 * label.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;


namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// concave chooses both the quad test and the undo label, "Concave polygon" for true and
        /// "Convex polygons" for false.
        /// </summary>
        private void ConcaveConvexPolygons(bool concave)
        {
            // These early returns come before the cursor is swapped, so nothing needs restoring on
            // these paths.
            if (this.UIProcessBlocked)
            {
                return;
            }
            if (this.currentObjectMode != ModelDesigner.ObjectMode.vertex && this.currentObjectMode != ModelDesigner.ObjectMode.edge && this.currentObjectMode != ModelDesigner.ObjectMode.polygon)
            {
                return;
            }
            // In vertex or edge mode the command only runs when the stream-line engine is element
            // sensitive; polygon mode always passes this check.
            if (this.currentObjectMode != ModelDesigner.ObjectMode.polygon && !this.streamLineEngine.isElementSensitive)
            {
                return;
            }
            Cursor cursor = this.mainForm.Cursor;
            this.mainForm.Cursor = Cursors.WaitCursor;
            // Work is done only when the current character exists, is not hidden and is a mesh,
            // but the candidates are then gathered from every selected editable mesh character,
            // not only the current one.
            if (this.characterCurrent != null && !this.characterCurrent.hidden_XXX && this.characterCurrent.isMeshObject)
            {
                // Outer lists hold one entry per affected character; each entry is itself a list
                // with one item per affected component of that character.
                ArrayList affectedCharacters = new ArrayList();
                ArrayList affectedComponents = new ArrayList();
                ArrayList undoPolyLists = new ArrayList();
                ArrayList affectedPolys = new ArrayList();
                ArrayList componentFlags = new ArrayList();
                foreach (CharacterHolder characterHolder in this.AllSelectedEditableMeshCharacters)
                {
                    ArrayList characterComponents = new ArrayList();
                    ArrayList characterUndoPolys = new ArrayList();
                    ArrayList characterPolys = new ArrayList();
                    ArrayList characterFlags = new ArrayList();
                    foreach (BaseComponent baseComponent in characterHolder.components)
                    {
                        Component component = (Component)baseComponent;
                        // Disabled and subdivided components are skipped entirely, so their quads
                        // are never rotated or recorded for undo.
                        if (!component.Disabled && !component.Subdivided)
                        {
                            ArrayList undoPolys = new ArrayList();
                            ArrayList quadsToTurn = new ArrayList();
                            foreach (BasePolygon basePolygon in component.ar_Polys)
                            {
                                Polygon polygon = (Polygon)basePolygon;
                                // The edge count comes from ar_PolyEdgeInfos looked up by
                                // polyIndexInArray, so a polygon is a candidate only when it is
                                // selected and that entry reports exactly four edges.
                                if (polygon.selected && component.ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX == 4)
                                {
                                    if (concave)
                                    {
                                        if (Polygon.IsQuadConvex(polygon))
                                        {
                                            quadsToTurn.Add(polygon);
                                        }
                                    }
                                    else if (Polygon.IsQuadConcave(polygon))
                                    {
                                        quadsToTurn.Add(polygon);
                                    }
                                }
                            }
                            // The flag stored per component is always true here; it is read back
                            // later as componentFlag.
                            bool flag = true;
                            if (quadsToTurn.Count > 0)
                            {
                                // The undo list is a separate ArrayList holding the same polygon
                                // objects as quadsToTurn, so the undo key and the working list do
                                // not share one list instance.
                                foreach (object obj in quadsToTurn)
                                {
                                    Polygon item = (Polygon)obj;
                                    undoPolys.Add(item);
                                }
                                characterComponents.Add(component);
                                characterUndoPolys.Add(undoPolys);
                                characterPolys.Add(quadsToTurn);
                                characterFlags.Add(flag);
                            }
                        }
                    }
                    // A character is added only when at least one of its components had a
                    // qualifying quad, which keeps empty inner lists out of the undo key.
                    if (characterComponents.Count > 0)
                    {
                        affectedCharacters.Add(characterHolder);
                        affectedComponents.Add(characterComponents);
                        undoPolyLists.Add(characterUndoPolys);
                        affectedPolys.Add(characterPolys);
                        componentFlags.Add(characterFlags);
                    }
                }
                // The fallback runs only when the selection produced nothing; it applies just the
                // convex or concave test, without the selection and four-edge checks used above.
                if (affectedCharacters.Count == 0)
                {
                    Polygon highlightedPoly = this.streamLineEngine.HighlightedPoly;
                    if (highlightedPoly != null)
                    {
                        ArrayList highlightedQuads = new ArrayList();
                        Polygon polygon2 = highlightedPoly;
                        if (concave)
                        {
                            if (Polygon.IsQuadConvex(polygon2))
                            {
                                highlightedQuads.Add(polygon2);
                            }
                        }
                        else if (Polygon.IsQuadConcave(polygon2))
                        {
                            highlightedQuads.Add(polygon2);
                        }
                        if (highlightedQuads.Count > 0)
                        {
                            // The owning component and character are reached through the polygon's
                            // own references, so the fallback works even when that character is
                            // not selected.
                            Component highlightedComponent = highlightedPoly.component;
                            CharacterHolder highlightedCharacter = highlightedComponent.characterHolder;
                            bool highlightedFlag = true;
                            ArrayList highlightedUndoPolys = new ArrayList();
                            foreach (object obj2 in highlightedQuads)
                            {
                                Polygon item2 = (Polygon)obj2;
                                highlightedUndoPolys.Add(item2);
                            }
                            ArrayList highlightedComponents = new ArrayList();
                            highlightedComponents.Add(highlightedComponent);
                            ArrayList highlightedUndoPolyLists = new ArrayList();
                            highlightedUndoPolyLists.Add(highlightedUndoPolys);
                            ArrayList highlightedPolys = new ArrayList();
                            highlightedPolys.Add(highlightedQuads);
                            ArrayList highlightedFlags = new ArrayList();
                            highlightedFlags.Add(highlightedFlag);
                            // The fallback fills the same five parallel lists with single-item
                            // entries, so the apply loop below treats it like one character with
                            // one component.
                            affectedCharacters.Add(highlightedCharacter);
                            affectedComponents.Add(highlightedComponents);
                            undoPolyLists.Add(highlightedUndoPolyLists);
                            affectedPolys.Add(highlightedPolys);
                            componentFlags.Add(highlightedFlags);
                        }
                    }
                }
                if (affectedCharacters.Count > 0)
                {
                    // Rendering stays blocked while topology changes so no view draws a
                    // half-rotated mesh; it is unblocked just before the final redraw.
                    this.graphicWindow.renderBlocked = true;
                    UndoRedoManager.UndoRedoFlags undoRedoFlags = new UndoRedoManager.UndoRedoFlags();
                    undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
                    // The undo key is created and confirmed from undoPolyLists before any polygon
                    // is modified, so it captures the state before the rotation.
                    this.undoRedoManager.CreateTemperaryTopologyKey(concave ? "Concave polygon" : "Convex polygons", affectedCharacters, affectedComponents, undoPolyLists, undoRedoFlags);
                    this.undoRedoManager.ConfirmTemperaryKey();
                    foreach (object obj3 in affectedComponents)
                    {
                        // Smooth-group info is recorded for every affected component before
                        // rotation, so it can be reapplied after UpdateMesh rebuilds the mesh.
                        BaseComponent.RecordVertexSmoothGroupInfoRecord((ArrayList)obj3);
                    }
                    for (int i = 0; i < affectedCharacters.Count; i++)
                    {
                        CharacterHolder affectedCharacter = (CharacterHolder)affectedCharacters[i];
                        ArrayList componentsOfCharacter = (ArrayList)affectedComponents[i];
                        ArrayList flagsOfCharacter = (ArrayList)componentFlags[i];
                        ArrayList polyListsOfCharacter = (ArrayList)affectedPolys[i];
                        for (int j = 0; j < componentsOfCharacter.Count; j++)
                        {
                            Component affectedComponent = (Component)componentsOfCharacter[j];
                            // componentFlag is read back to keep the index pairing with the
                            // component, but nothing below uses it.
                            bool componentFlag = (bool)flagsOfCharacter[j];
                            ArrayList polys = (ArrayList)polyListsOfCharacter[j];
                            // When a component's normals were modified before the operation, the
                            // vertices around each quad to be turned are flagged before the
                            // rotation runs.
                            if (affectedComponent.normalsModifiedBeforeOperation)
                            {
                                foreach (object obj4 in polys)
                                {
                                    Polygon p = (Polygon)obj4;
                                    BasePolygon.SetSurroundingVerticesNormalModifyFlags(p);
                                }
                            }
                            foreach (object obj5 in polys)
                            {
                                Polygon quadToTurn = (Polygon)obj5;
                                ArrayList shiftedVertices = new ArrayList();
                                ArrayList shiftedEdges = new ArrayList();
                                BaseEdge[] polyEdges = BasePolygon.GetEdgeArray(quadToTurn);
                                BaseVertex[] polyVertices = BasePolygon.GetVertexArray(quadToTurn);
                                // Each array is shifted left by one: new[k] = old[(k + 1) % n].
                                // For vertices A, B, C, D this gives B, C, D, A, and edges move
                                // the same way, so each edge keeps its place between the same pair
                                // of vertices.
                                for (int k = 0; k < polyVertices.Length; k++)
                                {
                                    shiftedVertices.Add(polyVertices[(k + 1) % polyVertices.Length]);
                                    shiftedEdges.Add(polyEdges[(k + 1) % polyEdges.Length]);
                                }
                                BasePolygon.AssignVertexs(quadToTurn, shiftedVertices);
                                BasePolygon.AssignEdges(quadToTurn, shiftedEdges);
                            }
                            // UpdateMesh runs once per component, after all of its quads are
                            // rotated, and the recorded smooth groups are applied afterwards with
                            // the current symmetry setting.
                            affectedComponent.UpdateMesh();
                            BaseComponent.ApplyVertexSmoothGroupInfoRecord(affectedComponent, this.IsSymmetryFlagOn);
                        }
                        // Profile data is recomputed once per character, after all of its
                        // components have been updated.
                        affectedCharacter.ComputeProfileData();
                    }
                    // The recorded smooth-group info is cleared only after every character has
                    // been processed.
                    foreach (object obj6 in affectedComponents)
                    {
                        BaseComponent.ClearVertexSmoothGroupInfoRecord((ArrayList)obj6);
                    }
                    this.undoRedoManager.RemoveRedundantData();
                    this.graphicWindow.renderBlocked = false;
                    // Setting selectionChanged before UpdateAllViews makes the refresh treat the
                    // selection as changed.
                    this.changeFlags.selectionChanged = true;
                    this.graphicWindow.UpdateAllViews();
                }
            }
            // The saved cursor is restored on every path that got past the guards, including when
            // no quad qualified.
            this.mainForm.Cursor = cursor;
        }
        /// <summary>
        /// Passes true to TurnPolygonFlow and labels the last shortcut as the relax variant.
        /// </summary>
        private void TurnPolygonRelaxFlow()
        {
            this.TurnPolygonFlow(true);
            this.graphicWindow.SetLastShortcutOperation("Polygon Shortcut Tools", "Turn Quad Flow (Relax)");
        }
        /// <summary>
        /// Same as TurnPolygonRelaxFlow but passes false, with the label lacking "(Relax)".
        /// </summary>
        private void TurnPolygonNoRelaxFlow()
        {
            this.TurnPolygonFlow(false);
            this.graphicWindow.SetLastShortcutOperation("Polygon Shortcut Tools", "Turn Quad Flow");
        }
    }
}
