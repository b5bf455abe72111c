using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        // Above these counts an unfold asks before it goes on.
        private const int MaxUnfoldFacesWarningNumber = 20000;
        private const int MaxUnfoldGroupsWarningNumber = 200;

        /// <summary>The UV window is on screen, so the relax and pull loops draw their progress.</summary>
        private bool CanDelayDisplayVisualProgress2
        {
            get { return this.uvUnwrapForm != null && this.uvUnwrapForm.Visible; }
        }

        /// <summary>
        /// The loops may wait between two drawn steps so the progress can be seen; a quick unwrap
        /// runs through without waiting.
        /// </summary>
        private bool CanDelayDisplayVisualProgress
        {
            get { return this.CanDelayDisplayVisualProgress2 && !this.isInQuickUnwrapMode; }
        }

        /// <summary>Lets the UV window bring its item caches up to date after the items were rebuilt.</summary>
        private void UpdateItems()
        {
            if (this.uvUnwrapForm != null)
            {
                this.uvUnwrapForm.UpdateItems();
            }
        }

        private partial class UVUnwrapFormDerived
        {
            /// <summary>Shows the UVs of all meshes of the character.</summary>
            public void SetCharacter(CharacterHolder character)
            {
                this.components = new ArrayList();
                if (character != null)
                {
                    foreach (Component component in character.components)
                    {
                        this.components.Add(component);
                    }
                }
            }

            /// <summary>Makes the mesh the one worked on (showing it alone when it is not among the shown ones) and rebuilds the items.</summary>
            public void SetComponent(Component component)
            {
                this.ComponentCurrent = component;
                if (this.components == null || (component != null && !this.components.Contains(component)))
                {
                    this.components = new ArrayList();
                    if (component != null)
                    {
                        this.components.Add(component);
                    }
                }
                this.BuildItems();
            }

            /// <summary>The meshes' UVs changed: the items are built again.</summary>
            public void RefreshContents()
            {
                this.BuildItems();
            }

            /// <summary>
            /// Builds the UV vertices (one per texture group of each vertex), UV polygons, islands
            /// and edges of the shown meshes; the selection starts empty.
            /// </summary>
            public void BuildItems()
            {
                this.uvVerticesInternal = new ArrayList();
                this.uvPolys = new ArrayList();
                this.uvIslands = new ArrayList();
                this.uvPolyEdges = new ArrayList();
                this.selectedUVVerticesInternal = new ArrayList();
                this.softSelectedUVVertices = new ArrayList();
                if (this.components != null && this.components.Count > 0)
                {
                    Hashtable vertex_uvVertexHolder_table = new Hashtable();
                    foreach (Component component in this.components)
                    {
                        foreach (Vertex vertex in component.ar_Vertexs)
                        {
                            UVVertexHolder holder = new UVVertexHolder(vertex);
                            vertex_uvVertexHolder_table[vertex] = holder;
                            this.uvVerticesInternal.AddRange(holder.uvVertices);
                        }
                    }
                    BuildUVIslands(this.operation, this.components, vertex_uvVertexHolder_table, this.uvIslands, this.uvPolys);

                    // Each edge once, though both of its UV vertices list it.
                    foreach (UVVertex uvVertex in this.uvVerticesInternal)
                    {
                        foreach (UVEdge uvEdge in uvVertex.uvEdges)
                        {
                            uvEdge.generalFlag = true;
                        }
                    }
                    foreach (UVVertex uvVertex in this.uvVerticesInternal)
                    {
                        foreach (UVEdge uvEdge in uvVertex.uvEdges)
                        {
                            if (uvEdge.generalFlag)
                            {
                                this.uvPolyEdges.Add(uvEdge);
                                uvEdge.generalFlag = false;
                            }
                        }
                    }
                }
                this.CollectRenderItems();
            }

            /// <summary>
            /// The items were rebuilt (an Apply, Unfold or seam change): as on opening, the pelt
            /// flags follow the mesh's seams again and the layout is drawn, which makes the new
            /// points selectable.
            /// </summary>
            public override void UpdateItems()
            {
                this.UnifyEdgeUVSeamPeltFlags();
                this.FullRender();
                this.UpdateVertexSelectionNumberMessage();
            }

            /// <summary>
            /// Finds the shown, selectable UV vertex nearest the window point (x, y), within
            /// SelectionAllowance pixels: whether it lies on an open edge of the mesh, whether it
            /// belongs to the same mesh vertex as sourceItem, whether one was found and whether it is
            /// selected.
            /// </summary>
            private void DetectUnderCursorItem(int x, int y, object sourceItem, out bool underCursorItemIsOpenMeshEdgeVertex,
                out bool underCursorItemBelongsToSameVertexHolder, out bool hasUnderCursorItem, out bool hasUnderCursorSelectedItem,
                out UVVertex underCursorVertex)
            {
                underCursorVertex = null;
                ArrayList verts = this.verts_Render != null && this.verts_Render.Count > 0 ? this.verts_Render : this.uvVerticesInternal;
                float nearest = UVUnwrapForm.SelectionAllowance;
                if (verts != null)
                {
                    foreach (UVVertex uvVertex in verts)
                    {
                        if (!uvVertex.selectable)
                        {
                            continue;
                        }
                        SlimDX.Vector2 p = this.GetUVWindowPoint(uvVertex.vagu, uvVertex.vagv);
                        float distance = (float)System.Math.Sqrt((p.X - x) * (p.X - x) + (p.Y - y) * (p.Y - y));
                        if (distance <= nearest)
                        {
                            nearest = distance;
                            underCursorVertex = uvVertex;
                        }
                    }
                }
                UVVertex source = sourceItem as UVVertex;
                hasUnderCursorItem = underCursorVertex != null;
                underCursorItemIsOpenMeshEdgeVertex = hasUnderCursorItem && underCursorVertex.onOpenMeshEdge;
                underCursorItemBelongsToSameVertexHolder = hasUnderCursorItem && source != null && source.vertex == underCursorVertex.vertex;
                hasUnderCursorSelectedItem = hasUnderCursorItem && this.selectedUVVerticesInternal != null && this.selectedUVVerticesInternal.Contains(underCursorVertex);
            }

            /// <summary>The window's tools are closed while an iteration window runs over it.</summary>
            public void OnIterationFormLoad()
            {
                this.SetUIEnableStates(false);
            }

            /// <summary>The iteration window closed: the tools open again and the result is drawn.</summary>
            public void OnIterationClosed()
            {
                this.SetUIEnableStates(true);
                this.FullRender();
            }

            /// <summary>Opens or closes the window's menus and tool panels; the UV view itself stays usable.</summary>
            public void SetUIEnableStates(bool enabled)
            {
                foreach (Control ctrl in this.Controls)
                {
                    if (ctrl != this.ctrlUVWindow)
                    {
                        ctrl.Enabled = enabled;
                    }
                }
                if (this.Menu != null)
                {
                    foreach (MenuItem mi in this.Menu.MenuItems)
                    {
                        mi.Enabled = enabled;
                    }
                }
            }
        }
    }
}
