/*
 * Edge, polygon, lattice and composite-tool commands of the designer's menus, most of them working
 * on the selected editable meshes or objects. Several modeling commands return at once while the
 * UI is blocked or the object mode is not theirs. MakeNGon and
 * AlignVertexNormalsToPolygonAverageNormal share an undo pattern: they create a temporary undo key
 * over the meshes before changing anything, then confirm it when some mesh changed and unconfirm
 * it otherwise. FlipPolygonRidgeSelections instead confirms a topology key before it edits. The
 * composite-tool commands pass step values, files and data sets to the user tool window control,
 * then refresh the composite tool lists and the customize form.
 */
using System.Collections;
using System.Data;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Edge menu "Cut Selected": cuts a loop across the middle of the selected edges (as the
        /// context cut in edge mode); with breakEdges the new edges are then split apart. Returns
        /// true when edges were added.
        /// </summary>
        private bool CutSelectedEdges(bool breakEdges)
        {
            // Outside edge mode nothing is cut and the result is false.
            if (currentObjectMode != ObjectMode.edge)
            {
                return false;
            }
            // The count becomes the net number of edges added. Totals are subtracted before the
            // cut and added after it. For example, meshes of 12 and 20 edges give -32; after the
            // cut they have 16 and 20, so +36 gives 4.
            int edgeCount = 0;
            foreach (Component mesh in SelectedEditableMeshes())
            {
                edgeCount -= mesh.totalNumEdges;
            }
            // breakEdges is passed through, so the splitting of the new edges happens inside the
            // contextual cut.
            CutContextually(breakEdges, false);
            foreach (Component mesh in SelectedEditableMeshes())
            {
                edgeCount += mesh.totalNumEdges;
            }
            // No change, or fewer edges than before, gives false.
            return edgeCount > 0;
        }

        /// <summary>
        /// Copies the selected polygons of each selected mesh into a new polygon patch object at
        /// the same place; patches are drawn with a depth offset so they show on the surface they
        /// were copied from.
        /// </summary>
        private void CopyPolygonPatch()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            // All patches are gathered first, so they are added in one call at the end.
            ArrayList patches = new ArrayList();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                ArrayList polys = new ArrayList();
                foreach (Polygon poly in mesh.ar_Polys)
                {
                    // Null slots of ar_Polys and hidden polygons are skipped even when selected.
                    if (poly != null && poly.selected && !poly.hidden)
                    {
                        polys.Add(poly);
                    }
                }
                // A mesh with no visible selected polygon produces no patch.
                if (polys.Count > 0)
                {
                    CharacterHolder patch = CreateMeshCharacterFromPolys(mesh, polys, "Polygon Patch");
                    // This flag marks the new object as a patch, the property the depth-offset
                    // drawing depends on.
                    patch.isPolyPatchInstance = true;
                    patches.Add(patch);
                }
            }
            // When no mesh had a polygon to copy, nothing is added and the views are not redrawn.
            if (patches.Count > 0)
            {
                this.OnInfoAddCharacterHolder("Copy polygon patch", patches, null, true);
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Polygon menu "Ridge": flips the diagonal (ridge) of every selected quad, so convex quads
        /// turn concave and concave ones convex, as one undo step.
        /// </summary>
        private void FlipPolygonRidgeSelections()
        {
            // The current object must be a mesh, although the loop below goes over all selected
            // editable mesh objects.
            if (UIProcessBlocked || characterCurrent == null || !characterCurrent.isMeshObject)
            {
                return;
            }
            // Three parallel lists: entry i of each belongs to the same object. Within an object,
            // entry j of its component list matches entry j of its quad list. Entries are added
            // together, so the indexes stay aligned.
            ArrayList characters = new ArrayList();
            ArrayList componentsPerCharacter = new ArrayList();
            ArrayList quadsPerCharacter = new ArrayList();
            foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
            {
                ArrayList components = new ArrayList();
                ArrayList quadsPerComponent = new ArrayList();
                foreach (Component component in ch.components)
                {
                    // Disabled and subdivided components are left out entirely.
                    if (component.Disabled || component.Subdivided)
                    {
                        continue;
                    }
                    ArrayList quads = new ArrayList();
                    foreach (Polygon poly in component.ar_Polys)
                    {
                        // A polygon counts as a quad when its edge info, found by
                        // polyIndexInArray, reports exactly four edges.
                        if (poly != null && poly.selected && component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX == 4)
                        {
                            quads.Add(poly);
                        }
                    }
                    if (quads.Count > 0)
                    {
                        components.Add(component);
                        quadsPerComponent.Add(quads);
                    }
                }
                if (components.Count > 0)
                {
                    characters.Add(ch);
                    componentsPerCharacter.Add(components);
                    quadsPerCharacter.Add(quadsPerComponent);
                }
            }
            // With no selected quad, no undo key is made and rendering is never blocked.
            if (characters.Count == 0)
            {
                return;
            }
            // Rendering stays blocked while the polygons are rewritten and is released once the
            // changes are complete.
            graphicWindow.renderBlocked = true;
            UndoRedoManager.UndoRedoFlags flags = new UndoRedoManager.UndoRedoFlags();
            flags.vertexSymmetryInfoClearingSuppressed = true;
            // The key is taken from the unchanged quads and confirmed at once. Every listed
            // component holds at least one quad, so the edits below always follow.
            undoRedoManager.CreateTemperaryTopologyKey("Flip polygon ridges", characters, componentsPerCharacter, quadsPerCharacter, flags);
            undoRedoManager.ConfirmTemperaryKey();
            // Smooth group info is recorded for every component before any quad changes. It is
            // reapplied per component after its mesh update and cleared once all objects are done.
            foreach (ArrayList components in componentsPerCharacter)
            {
                BaseComponent.RecordVertexSmoothGroupInfoRecord(components);
            }
            for (int i = 0; i < characters.Count; i++)
            {
                ArrayList components = (ArrayList)componentsPerCharacter[i];
                ArrayList quadsPerComponent = (ArrayList)quadsPerCharacter[i];
                for (int j = 0; j < components.Count; j++)
                {
                    Component component = (Component)components[j];
                    foreach (Polygon quad in (ArrayList)quadsPerComponent[j])
                    {
                        // Where normals were already edited, the vertices around the quad are
                        // flagged before its corners change.
                        if (component.normalsModifiedBeforeOperation)
                        {
                            BasePolygon.SetSurroundingVerticesNormalModifyFlags(quad);
                        }
                        // Starting the quad one corner later moves its diagonal to the other pair
                        // of corners.
                        BaseEdge[] edges = BasePolygon.GetEdgeArray(quad);
                        BaseVertex[] vertices = BasePolygon.GetVertexArray(quad);
                        ArrayList newVertices = new ArrayList();
                        ArrayList newEdges = new ArrayList();
                        // For vertices [v0,v1,v2,v3] this gives [v1,v2,v3,v0], and for edges
                        // [e1,e2,e3,e0]. Both rotate by the same step, so each edge keeps its
                        // place between the same corners.
                        for (int k = 0; k < vertices.Length; k++)
                        {
                            newVertices.Add(vertices[(k + 1) % vertices.Length]);
                            newEdges.Add(edges[(k + 1) % edges.Length]);
                        }
                        BasePolygon.AssignVertexs(quad, newVertices);
                        BasePolygon.AssignEdges(quad, newEdges);
                    }
                    // The mesh is rebuilt once per component, after all of its quads are
                    // rewritten, and before the smooth group info is reapplied.
                    component.UpdateMesh();
                    BaseComponent.ApplyVertexSmoothGroupInfoRecord(component, IsSymmetryFlagOn);
                }
                ((CharacterHolder)characters[i]).ComputeProfileData();
            }
            foreach (ArrayList components in componentsPerCharacter)
            {
                BaseComponent.ClearVertexSmoothGroupInfoRecord(components);
            }
            // Runs only after every change, once the records are cleared.
            undoRedoManager.RemoveRedundantData();
            graphicWindow.renderBlocked = false;
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Binds every selected mesh object to every selected lattice object, so the lattices deform them.</summary>
        private void LinkLattice()
        {
            // The parameterless form always binds; unbinding needs LinkLattice(false).
            LinkLattice(true);
        }

        /// <summary>Binds (link) or unbinds every selected object to or from every selected lattice object.</summary>
        private void LinkLattice(bool link)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            // Selected objects found in latticeCharacters become lattices and every other selected
            // object becomes a target, so a lattice is never bound to another lattice.
            ArrayList lattices = new ArrayList();
            ArrayList targets = new ArrayList();
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                if (latticeCharacters.Contains(ch))
                {
                    lattices.Add(ch);
                }
                else
                {
                    targets.Add(ch);
                }
            }
            foreach (CharacterHolder lattice in lattices)
            {
                // The lattice's deform data lives on its first component.
                Component cLattice = (Component)lattice.components[0];
                foreach (CharacterHolder target in targets)
                {
                    // The contains check keeps a target from being bound twice, and unbinding
                    // touches only existing bindings. For example, 2 lattices and 3 meshes give at
                    // most 6 bindings.
                    if (link && !cLattice.LatticeDeformInfoContains(target))
                    {
                        cLattice.BuildLatticeDeformContent(target, false, false);
                    }
                    else if (!link && cLattice.LatticeDeformInfoContains(target))
                    {
                        cLattice.RemoveLatticeDeformInfo(target);
                    }
                }
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Bridges the hole borders left by the selected polygons with single-segment bridges.</summary>
        private void BridgePolygons()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            // The argument 1 asks for one segment. Selection and views are refreshed only when
            // bridging reports success.
            if (BridgePolygonsInner(true, 1))
            {
                changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Fills the gap along the selected border edges of each selected editable mesh. A single
        /// selected concave border vertex stands for its two border edges and fills one quad.
        /// </summary>
        private void FillOpenEdgeGap()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            foreach (Component component in SelectedEditableMeshes())
            {
                // Only selected edges that are not null and not hidden count.
                ArrayList edges = new ArrayList();
                foreach (Edge edge in component.ar_Edges)
                {
                    if (edge != null && edge.selected && !BaseEdge.IsHidden(edge))
                    {
                        edges.Add(edge);
                    }
                }
                Vertex iniVert = null;
                // The vertex route is tried only when the mesh has no usable selected edge.
                if (edges.Count == 0)
                {
                    int selectedCount = 0;
                    foreach (Vertex vertex in component.ar_Vertexs)
                    {
                        // A vertex counts as selected when its weight is exactly 1.0.
                        if (vertex != null && vertex.weight == 1.0f)
                        {
                            iniVert = vertex;
                            selectedCount++;
                        }
                    }
                    // Zero or several such vertices clear iniVert. For example, two vertices at
                    // weight 1 give a count of 2, so no fill starts from a vertex.
                    if (selectedCount != 1)
                    {
                        iniVert = null;
                    }
                    BaseEdge borderEdgeA;
                    BaseEdge borderEdgeB;
                    // The two border edges are added only when the single vertex is a concave
                    // border vertex. Otherwise the list stays empty and the mesh is skipped.
                    if (iniVert != null && iniVert.IsConcaveBorderVertes(out borderEdgeA, out borderEdgeB))
                    {
                        edges.Add(borderEdgeA);
                        edges.Add(borderEdgeB);
                    }
                }
                if (edges.Count > 0)
                {
                    // iniVert is non-null here only when the vertex route supplied the edges, so
                    // the third argument tells the fill which route was taken.
                    FillOpenEdgeGap(component, edges, iniVert != null, false, iniVert, true);
                }
            }
            // Set even when no mesh had anything to fill.
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Edits the composite tool t: the value input of each of its steps that takes one (a P_
        /// tool, whose format is shown) is asked for in turn; then the tool customize form shows t.
        /// </summary>
        public void EditCompositeTool(ITool t)
        {
            ShortCutToolManager.CompositeOperation composite = t as ShortCutToolManager.CompositeOperation;
            // The second step list is asked for only if the user did not cancel during the first.
            if (composite != null && EditStepInputs(composite.tools1, composite.toolValueInputs1))
            {
                EditStepInputs(composite.tools2, composite.toolValueInputs2);
            }
            // This cast is separate from the composite check, so the customize form opens for any
            // ShortCutOperation, even after a cancel.
            ShortCutOperation tool = t as ShortCutOperation;
            if (tool != null)
            {
                graphicWindow.LaunchCustomize(OperationCustomizeFormDerived.combinedToolGroupName, tool.idName);
            }
        }

        /// <summary>Asks for the value input of each step that takes one; false once the user cancels.</summary>
        private bool EditStepInputs(ArrayList steps, ArrayList inputs)
        {
            // The loop stops at the shorter of the two lists, so a step with no stored input is
            // never asked for.
            for (int i = 0; i < steps.Count && i < inputs.Count; i++)
            {
                ShortCutOperation step = (ShortCutOperation)steps[i];
                // Steps without an input format keep their stored value untouched.
                if (step.strInputParamFormat != null)
                {
                    // The prompt shows the tool name and its format, prefilled with the current
                    // value.
                    GenericNameInputForm form = new GenericNameInputForm(step.GetToolName() + ":  " + step.strInputParamFormat, (string)inputs[i], true, null, graphicWindow, null);
                    if (DialogResult.OK != graphicWindow.ShowDialog(form))
                    {
                        // Values edited before the cancel keep their new text, because inputs is
                        // changed in place.
                        return false;
                    }
                    // This writes into the list passed in, which is the composite tool's own value
                    // list.
                    inputs[i] = form.ChosenName;
                }
            }
            return true;
        }

        /// <summary>Writes the composite tool t (with the composite tool groups) to an xml file the user picks.</summary>
        public void ExportCompositeTool(ITool t)
        {
            // Anything other than a composite tool exports nothing.
            ShortCutToolManager.CompositeOperation tool = t as ShortCutToolManager.CompositeOperation;
            if (tool == null)
            {
                return;
            }
            MySaveFileDialog dlg = new MySaveFileDialog(true, null, graphicWindow, null, true,
                AnimationDesignForm.GetDocumentAppDataFolderPath(), "Xml files (*.xml)|*.xml", 0, false);
            if (dlg.ShowMyDialog() != DialogResult.OK)
            {
                return;
            }
            // The export call takes a list, so the single tool is wrapped in one.
            ArrayList tools = new ArrayList();
            tools.Add(tool);
            using (UserToolWindowControl exporter = new UserToolWindowControl())
            using (DataSet ds = new DataSet())
            {
                exporter.graphicWindow = graphicWindow;
                UserToolWindowControl.ExportCompositeTools(ds, tools, exporter);
                // The file carries its schema, which import reads back with
                // XmlReadMode.ReadSchema.
                ds.WriteXml(dlg.FileName, XmlWriteMode.WriteSchema);
            }
        }

        /// <summary>Adds the composite tools of an exported xml file the user picks; a file that cannot be read is reported.</summary>
        private void ImportCompositeTools()
        {
            MyOpenFileDialog dlg = new MyOpenFileDialog(true, graphicWindow, null, true,
                AnimationDesignForm.GetDocumentAppDataFolderPath(), "Xml files (*.xml)|*.xml", 0, false, false);
            if (dlg.ShowMyDialog() != DialogResult.OK)
            {
                return;
            }
            using (UserToolWindowControl importer = new UserToolWindowControl())
            using (DataSet ds = new DataSet())
            {
                importer.graphicWindow = graphicWindow;
                try
                {
                    // A read failure is shown with the file name and message, and the method
                    // returns before anything is imported or refreshed.
                    ds.ReadXml(dlg.FileName, XmlReadMode.ReadSchema);
                }
                catch (System.Exception e)
                {
                    MessageBox.Show("Failed to read " + dlg.FileName + ".\r\n" + e.Message);
                    return;
                }
                UserToolWindowControl.ImportCompositeTools(ds, new ArrayList(), new Hashtable(), importer);
            }
            // Reached only after a successful import: the composite tools are rebuilt, their
            // contents repopulated, and the customize form told, in that order.
            InitializeCompositeTools();
            PopulateCompositeToolContents();
            graphicWindow.customizeFormManager.OnCompositeToolContentsChanged();
        }

        /// <summary>Merges each connected group of selected polygons into one n-gon by dissolving the edges between them.</summary>
        private void MakeNGon()
        {
            if (UIProcessBlocked || currentObjectMode != ObjectMode.polygon)
            {
                return;
            }
            ArrayList meshes = SelectedEditableMeshes();
            // One undo key covers all selected meshes and is taken before any edge changes.
            undoRedoManager.CreateTemperary("Make NGon", null, meshes);
            bool changed = false;
            foreach (Component mesh in meshes)
            {
                // Only the edges with a selected polygon on both sides are dissolved.
                foreach (Edge edge in mesh.ar_Edges)
                {
                    if (edge == null)
                    {
                        continue;
                    }
                    BasePolygon polyA = edge.GetPolyA();
                    BasePolygon polyB = edge.GetPolyB();
                    // Every edge's selection is overwritten, so edges on the group's border and
                    // between unselected polygons end up unselected. For example, two selected
                    // quads sharing one edge leave only that shared edge selected.
                    edge.selected = polyA != null && polyB != null && polyA.selected && polyB.selected;
                }
                // A true result marks the change, and the mesh is rebuilt right away.
                if (Util.RemoveEdges(mesh, false, true, true, false, true, true))
                {
                    changed = true;
                    mesh.UpdateMesh();
                }
            }
            // The key is confirmed only when some mesh changed.
            if (changed)
            {
                undoRedoManager.ConfirmTemperaryKey();
            }
            else
            {
                undoRedoManager.UnconfirmTemperaryKey();
            }
            // Set either way, because the edge selection was rewritten on every mesh.
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Gives every vertex of the selected polygons of each mesh the average normal of those
        /// polygons, as custom normals.
        /// </summary>
        private void AlignVertexNormalsToPolygonAverageNormal()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList meshes = SelectedEditableMeshes();
            // One undo key covers all selected meshes and is taken before any normal changes.
            undoRedoManager.CreateTemperary("Align vertex normals to polygon average normal", null, meshes);
            bool changed = false;
            foreach (Component mesh in meshes)
            {
                ArrayList polys = new ArrayList();
                ArrayList verts = new ArrayList();
                // The sum of the selected polygons' average normals, normalized once all of them
                // are added.
                Vector3 normal = Vector3.Zero;
                foreach (Polygon poly in mesh.ar_Polys)
                {
                    if (poly == null || !poly.selected || poly.hidden)
                    {
                        continue;
                    }
                    polys.Add(poly);
                    normal += poly.GetAverageNormal();
                    // Contains keeps each shared vertex once, so it is set a single time.
                    foreach (BaseVertex vertex in poly.GetVertexArray())
                    {
                        if (!verts.Contains(vertex))
                        {
                            verts.Add(vertex);
                        }
                    }
                }
                // A zero sum, such as two selected polygons facing (0,0,1) and (0,0,-1), has no
                // direction to normalize, so that mesh is skipped.
                if (polys.Count == 0 || normal == Vector3.Zero)
                {
                    continue;
                }
                // For example, (0,0,1) plus (0,1,0) gives (0,1,1), which normalizes to about
                // (0,0.707,0.707).
                normal.Normalize();
                foreach (BaseVertex vertex in verts)
                {
                    // Every smooth group slot of the vertex receives the same normal, so the
                    // vertex shows no split where groups meet.
                    for (int i = 0; i < mesh.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
                    {
                        BaseVertex.SetNormal(vertex, i, normal);
                    }
                    vertex.normalCustomized = true;
                }
                // The render mesh normals are refreshed here, and the mesh is marked so the custom
                // normals are kept.
                mesh.normalsModified = true;
                mesh.UpdateRenderMeshNormals();
                changed = true;
            }
            if (changed)
            {
                undoRedoManager.ConfirmTemperaryKey();
            }
            else
            {
                undoRedoManager.UnconfirmTemperaryKey();
            }
            graphicWindow.UpdateAllViews();
        }
    }
}
