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
        /// Flips the diagonal of four-sided polygons by rotating their vertex and edge order by
        /// one. With concave true only quads that pass IsQuadConvex are taken; with false only
        /// those that pass IsQuadConcave. Selected quads of every selected editable mesh character
        /// come first; the highlighted polygon is used only when no selected quad qualifies.
        /// </summary>
        private void ConcaveConvexPolygons(bool concave)
        {
            if (this.UIProcessBlocked)
            {
                return;
            }
            if (this.currentObjectMode != ModelDesigner.ObjectMode.vertex && this.currentObjectMode != ModelDesigner.ObjectMode.edge && this.currentObjectMode != ModelDesigner.ObjectMode.polygon)
            {
                return;
            }
            // Vertex and edge modes work only when the stream line engine is element sensitive;
            // polygon mode always goes on.
            if (this.currentObjectMode != ModelDesigner.ObjectMode.polygon && !this.streamLineEngine.isElementSensitive)
            {
                return;
            }
            // The previous cursor is kept so it can be put back at the end, including when the
            // character check below fails.
            Cursor cursor = this.mainForm.Cursor;
            this.mainForm.Cursor = Cursors.WaitCursor;
            if (this.characterCurrent != null && !this.characterCurrent.hidden_XXX && this.characterCurrent.isMeshObject)
            {
                ArrayList arrayList = new ArrayList();
                ArrayList arrayList2 = new ArrayList();
                ArrayList arrayList3 = new ArrayList();
                ArrayList arrayList4 = new ArrayList();
                ArrayList arrayList5 = new ArrayList();
                foreach (CharacterHolder characterHolder in this.AllSelectedEditableMeshCharacters)
                {
                    ArrayList arrayList6 = new ArrayList();
                    ArrayList arrayList7 = new ArrayList();
                    ArrayList arrayList8 = new ArrayList();
                    ArrayList arrayList9 = new ArrayList();
                    foreach (BaseComponent baseComponent in characterHolder.components)
                    {
                        Component component = (Component)baseComponent;
                        if (!component.Disabled && !component.Subdivided)
                        {
                            ArrayList arrayList10 = new ArrayList();
                            ArrayList arrayList11 = new ArrayList();
                            foreach (BasePolygon basePolygon in component.ar_Polys)
                            {
                                Polygon polygon = (Polygon)basePolygon;
                                // Only selected polygons whose edge info reports exactly four
                                // edges are taken; any other polygon count is left alone.
                                if (polygon.selected && component.ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX == 4)
                                {
                                    if (concave)
                                    {
                                        if (Polygon.IsQuadConvex(polygon))
                                        {
                                            arrayList11.Add(polygon);
                                        }
                                    }
                                    else if (Polygon.IsQuadConcave(polygon))
                                    {
                                        arrayList11.Add(polygon);
                                    }
                                }
                            }
                            // The flag stored per component is always true here; it is read back
                            // later as flag3.
                            bool flag = true;
                            if (arrayList11.Count > 0)
                            {
                                foreach (object obj in arrayList11)
                                {
                                    Polygon item = (Polygon)obj;
                                    arrayList10.Add(item);
                                }
                                arrayList6.Add(component);
                                arrayList7.Add(arrayList10);
                                arrayList8.Add(arrayList11);
                                arrayList9.Add(flag);
                            }
                        }
                    }
                    // A character is added only if at least one of its components has a qualifying
                    // quad, so the five outer lists stay the same length and line up by index.
                    if (arrayList6.Count > 0)
                    {
                        arrayList.Add(characterHolder);
                        arrayList2.Add(arrayList6);
                        arrayList3.Add(arrayList7);
                        arrayList4.Add(arrayList8);
                        arrayList5.Add(arrayList9);
                    }
                }
                if (arrayList.Count == 0)
                {
                    // The highlighted polygon is tested only for convexity or concavity, not for
                    // selection or edge count.
                    Polygon highlightedPoly = this.streamLineEngine.HighlightedPoly;
                    if (highlightedPoly != null)
                    {
                        ArrayList arrayList12 = new ArrayList();
                        Polygon polygon2 = highlightedPoly;
                        if (concave)
                        {
                            if (Polygon.IsQuadConvex(polygon2))
                            {
                                arrayList12.Add(polygon2);
                            }
                        }
                        else if (Polygon.IsQuadConcave(polygon2))
                        {
                            arrayList12.Add(polygon2);
                        }
                        if (arrayList12.Count > 0)
                        {
                            Component component2 = (Component)highlightedPoly.component;
                            CharacterHolder characterHolder2 = (CharacterHolder)component2.characterHolder;
                            bool flag2 = true;
                            ArrayList arrayList13 = new ArrayList();
                            foreach (object obj2 in arrayList12)
                            {
                                Polygon item2 = (Polygon)obj2;
                                arrayList13.Add(item2);
                            }
                            ArrayList arrayList14 = new ArrayList();
                            arrayList14.Add(component2);
                            ArrayList arrayList15 = new ArrayList();
                            arrayList15.Add(arrayList13);
                            ArrayList arrayList16 = new ArrayList();
                            arrayList16.Add(arrayList12);
                            ArrayList arrayList17 = new ArrayList();
                            arrayList17.Add(flag2);
                            arrayList.Add(characterHolder2);
                            arrayList2.Add(arrayList14);
                            arrayList3.Add(arrayList15);
                            arrayList4.Add(arrayList16);
                            arrayList5.Add(arrayList17);
                        }
                    }
                }
                if (arrayList.Count > 0)
                {
                    // Rendering is paused while the mesh is half changed and turned back on only
                    // after all components and characters are updated.
                    this.graphicWindow.renderBlocked = true;
                    UndoRedoManager.UndoRedoFlags undoRedoFlags = new UndoRedoManager.UndoRedoFlags();
                    // Keeps vertex symmetry info from being cleared while this undo key is
                    // recorded.
                    undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
                    // The undo key has to be created before any polygon is reordered so that it
                    // holds the topology as it was; the parallel lists passed in must stay
                    // index-aligned per character and component.
                    this.undoRedoManager.CreateTemperaryTopologyKey(concave ? "Concave polygon" : "Convex polygons", arrayList, arrayList2, arrayList3, undoRedoFlags);
                    this.undoRedoManager.ConfirmTemperaryKey();
                    // Smoothing group info is recorded for every affected component before any
                    // change and applied again after each component's UpdateMesh, so the flip
                    // keeps the smoothing groups.
                    foreach (object obj3 in arrayList2)
                    {
                        BaseComponent.RecordVertexSmoothGroupInfoRecord((ArrayList)obj3);
                    }
                    for (int i = 0; i < arrayList.Count; i++)
                    {
                        CharacterHolder characterHolder3 = (CharacterHolder)arrayList[i];
                        ArrayList arrayList18 = (ArrayList)arrayList2[i];
                        ArrayList arrayList19 = (ArrayList)arrayList5[i];
                        ArrayList arrayList20 = (ArrayList)arrayList4[i];
                        for (int j = 0; j < arrayList18.Count; j++)
                        {
                            Component component3 = (Component)arrayList18[j];
                            bool flag3 = (bool)arrayList19[j];
                            ArrayList arrayList21 = (ArrayList)arrayList20[j];
                            // When the component's normals were modified before the operation, the
                            // vertices around each flipped polygon are flagged so their normals
                            // are handled again.
                            if (component3.normalsModifiedBeforeOperation)
                            {
                                foreach (object obj4 in arrayList21)
                                {
                                    Polygon p = (Polygon)obj4;
                                    BasePolygon.SetSurroundingVerticesNormalModifyFlags(p);
                                }
                            }
                            foreach (object obj5 in arrayList21)
                            {
                                Polygon polygon3 = (Polygon)obj5;
                                ArrayList arrayList22 = new ArrayList();
                                ArrayList arrayList23 = new ArrayList();
                                BaseEdge[] array = BasePolygon.GetEdgeArray(polygon3);
                                BaseVertex[] array2 = BasePolygon.GetVertexArray(polygon3);
                                // Shifting each vertex and edge one place (new index k takes old
                                // index k+1) moves the quad's start corner, so the diagonal it is
                                // split along changes. For a quad A,B,C,D the result is B,C,D,A.
                                for (int k = 0; k < array2.Length; k++)
                                {
                                    // Both arrays are wrapped with their own length, so the last
                                    // slot takes the first element and no index runs past the end.
                                    arrayList22.Add(array2[(k + 1) % array2.Length]);
                                    arrayList23.Add(array[(k + 1) % array.Length]);
                                }
                                BasePolygon.AssignVertexs(polygon3, arrayList22);
                                BasePolygon.AssignEdges(polygon3, arrayList23);
                            }
                            component3.UpdateMesh();
                            BaseComponent.ApplyVertexSmoothGroupInfoRecord(component3, this.IsSymmetryFlagOn);
                        }
                        // Profile data is recomputed once per character, after all of its
                        // components are rebuilt.
                        characterHolder3.ComputeProfileData();
                    }
                    // The recorded smoothing info is cleared only after every component has been
                    // rebuilt.
                    foreach (object obj6 in arrayList2)
                    {
                        BaseComponent.ClearVertexSmoothGroupInfoRecord((ArrayList)obj6);
                    }
                    // Runs after the undo key and smoothing records are finished.
                    this.undoRedoManager.RemoveRedundantData();
                    this.graphicWindow.renderBlocked = false;
                    this.changeFlags.selectionChanged = true;
                    this.graphicWindow.UpdateAllViews();
                }
            }
            this.mainForm.Cursor = cursor;
        }
        private void TurnPolygonRelaxFlow()
        {
            // Passing true turns the quad flow with relaxing; the shortcut label names it so it
            // can be repeated.
            this.TurnPolygonFlow(true);
            this.graphicWindow.SetLastShortcutOperation("Polygon Shortcut Tools", "Turn Quad Flow (Relax)");
        }
        private void TurnPolygonNoRelaxFlow()
        {
            // Passing false turns the flow without relaxing.
            this.TurnPolygonFlow(false);
            this.graphicWindow.SetLastShortcutOperation("Polygon Shortcut Tools", "Turn Quad Flow");
        }
    }
}
