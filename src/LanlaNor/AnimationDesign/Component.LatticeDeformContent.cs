/*
 * Draws a deformation lattice and keeps the records that bind a character's mesh vertices to the
 * lattice's cells. RenderLattice first runs a chain of guards and picks a line color from
 * selection and binding state. It then draws grid lines along all three array dimensions, and for
 * a selected lattice in sub-object or symmetry display it adds one screen-space square per point,
 * colored by weight. BuildLatticeDeformContent carries vertex positions into lattice-local space
 * and stores a cell index and an extent fraction per axis for each bound vertex. All methods share
 * latticeDeformContents, an ArrayList of per-character entries matched by reference, each holding
 * per-component entries; the remove methods set it back to null when it empties and clear
 * vPos_LatticeSet on the vertices they release.
 */
namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using SlimDX;
    using SlimDX.Direct3D9;

    public partial class Component : BaseComponent
    {
        /// <summary>
        /// Draws the lattice edges as 3D lines in the lattice's own frame, joining each
        /// ar_LatticeVertexs point to its neighbour along each of the three array dimensions. It
        /// reads the per-row vertex arrays latticeLinevertsX, Y and Z; RenderLattice calls
        /// BuildLatticeLineverts and UpdateLatticeLinevertsData just before this. Lighting is
        /// switched off so the vertex colors show as given, and its earlier state is put back at
        /// the end.
        /// </summary>
        private void DrawLatticeLine()
        {
            // The world transform is the lattice frame's combined matrix, so the line vertices are
            // given in lattice-local space.
            Matrix combinedTransformationMatrix = base.frame.CombinedTransformationMatrix;
            AnimationDesignGraphicWindow graphicWindow = this.modelDesigner.graphicWindow;
            // Lighting is read first so the last step can restore whatever state the caller had; a
            // nonzero value means on.
            bool lightingWasOn = graphicWindow.device.GetRenderState(RenderState.Lighting) != 0;
            graphicWindow.device.SetRenderState(RenderState.Lighting, false);
            graphicWindow.device.SetRenderState(RenderState.AlphaBlendEnable, false);
            // PositionColored vertices carry only a position and a color, and the texture in stage
            // 0 is cleared so no earlier texture tints the lines.
            graphicWindow.device.VertexFormat = CustomVertex.PositionColored.Format;
            graphicWindow.device.SetTransform(TransformState.World, combinedTransformationMatrix);
            graphicWindow.device.SetTexture(0, null);
            // These are the highest indices of dimensions 0, 1 and 2; a lattice with 5 points
            // along dimension 0 gives upperBound 4.
            int upperBound = this.ar_LatticeVertexs.GetUpperBound(0);
            int upperBound1 = this.ar_LatticeVertexs.GetUpperBound(1);
            int upperBound2 = this.ar_LatticeVertexs.GetUpperBound(2);
            // With any hidden point, lines are drawn as indexed segment lists so that only
            // segments whose two end points are both visible appear; otherwise each row is one
            // unbroken line strip.
            if (this.HasHiddenLatticeVerts)
            {
                // Lines along dimension 0 take one draw per (j, i) pair of the other two
                // dimensions, and latticeLinevertsX[j, i] holds that row's points in order of k.
                for (int j = 0; j <= upperBound1; j++)
                {
                    for (int i = 0; i <= upperBound2; i++)
                    {
                        // The index list is rebuilt from zero for each row in the shared
                        // lineIndicesX buffer; the draw call reads only the first indexCountX
                        // entries, so leftovers from an earlier row are not read.
                        int indexCountX = 0;
                        // Segment k joins points k and k + 1, so the last segment starts at
                        // upperBound - 1. With 5 points (upperBound 4) the segments run from 0-1
                        // to 3-4, at most 4 segments and 8 indices.
                        int lastSegmentX = upperBound - 1;
                        for (int k = 0; k <= lastSegmentX; k++)
                        {
                            if (!this.ar_LatticeVertexs[k, j, i].hidden && !this.ar_LatticeVertexs[(k + 1), j, i].hidden)
                            {
                                // Indices are 16-bit to match Format.Index16; Convert.ToInt16
                                // throws an OverflowException for a value above 32767.
                                this.lineIndicesX[indexCountX] = Convert.ToInt16(k);
                                indexCountX++;
                                this.lineIndicesX[indexCountX] = Convert.ToInt16(k + 1);
                                indexCountX++;
                            }
                        }
                        // indexCountX is always even, so indexCountX / 2 is exactly the number of segments
                        // collected for this row.
                        graphicWindow.device.DrawIndexedUserPrimitives(SlimDX.Direct3D9.PrimitiveType.LineList, 0, this.latticeLinevertsX[j, i].GetUpperBound(0) + 1, (indexCountX / 2), this.lineIndicesX, SlimDX.Direct3D9.Format.Index16, this.latticeLinevertsX[j, i], CustomVertex.PositionColored.Size);
                    }
                }
                // Lines along dimension 1 loop over dimension 2 on the outside and dimension 0 on
                // the inside, and latticeLinevertsY is indexed [dimension 2, dimension 0], the
                // reverse of the X order.
                for (int i = 0; i <= upperBound2; i++)
                {
                    for (int j = 0; j <= upperBound; j++)
                    {
                        int indexCountY = 0;
                        int lastSegmentY = upperBound1 - 1;
                        for (int k = 0; k <= lastSegmentY; k++)
                        {
                            // A segment is kept only when point k and point k + 1 of the column at
                            // (j, i) are both visible, so one hidden point removes both segments
                            // that touch it.
                            if (!this.ar_LatticeVertexs[j, k, i].hidden && !this.ar_LatticeVertexs[j, (k + 1), i].hidden)
                            {
                                this.lineIndicesY[indexCountY] = Convert.ToInt16(k);
                                indexCountY++;
                                this.lineIndicesY[indexCountY] = Convert.ToInt16(k + 1);
                                indexCountY++;
                            }
                        }
                        // As with X, indexCountY / 2 is the segment count, while the vertex count
                        // passed is the full length of that column's array, not only the points
                        // that are referenced.
                        graphicWindow.device.DrawIndexedUserPrimitives(SlimDX.Direct3D9.PrimitiveType.LineList, 0, this.latticeLinevertsY[i, j].GetUpperBound(0) + 1, (indexCountY / 2), this.lineIndicesY, SlimDX.Direct3D9.Format.Index16, this.latticeLinevertsY[i, j], CustomVertex.PositionColored.Size);
                    }
                }
                // Lines along dimension 2 use latticeLinevertsZ indexed [dimension 0, dimension
                // 1].
                for (int i = 0; i <= upperBound; i++)
                {
                    for (int j = 0; j <= upperBound1; j++)
                    {
                        int indexCountZ = 0;
                        int lastSegmentZ = upperBound2 - 1;
                        for (int k = 0; k <= lastSegmentZ; k++)
                        {
                            if (!this.ar_LatticeVertexs[i, j, k].hidden && !this.ar_LatticeVertexs[i, j, (k + 1)].hidden)
                            {
                                this.lineIndicesZ[indexCountZ] = Convert.ToInt16(k);
                                indexCountZ++;
                                this.lineIndicesZ[indexCountZ] = Convert.ToInt16(k + 1);
                                indexCountZ++;
                            }
                        }
                        graphicWindow.device.DrawIndexedUserPrimitives(SlimDX.Direct3D9.PrimitiveType.LineList, 0, this.latticeLinevertsZ[i, j].GetUpperBound(0) + 1, (indexCountZ / 2), this.lineIndicesZ, SlimDX.Direct3D9.Format.Index16, this.latticeLinevertsZ[i, j], CustomVertex.PositionColored.Size);
                    }
                }
            }
            else
            {
                // The primitive count of a line strip is one less than its point count, which is
                // exactly the upper bound of that dimension: 5 points give upperBound 4 and 4
                // segments.
                for (int j = 0; j <= upperBound1; j++)
                {
                    for (int i = 0; i <= upperBound2; i++)
                    {
                        graphicWindow.device.DrawUserPrimitives(SlimDX.Direct3D9.PrimitiveType.LineStrip, upperBound, this.latticeLinevertsX[j, i]);
                    }
                }
                for (int i = 0; i <= upperBound2; i++)
                {
                    for (int j = 0; j <= upperBound; j++)
                    {
                        graphicWindow.device.DrawUserPrimitives(SlimDX.Direct3D9.PrimitiveType.LineStrip, upperBound1, this.latticeLinevertsY[i, j]);
                    }
                }
                for (int i = 0; i <= upperBound; i++)
                {
                    for (int j = 0; j <= upperBound1; j++)
                    {
                        graphicWindow.device.DrawUserPrimitives(SlimDX.Direct3D9.PrimitiveType.LineStrip, upperBound2, this.latticeLinevertsZ[i, j]);
                    }
                }
            }
            graphicWindow.device.SetRenderState(RenderState.AlphaBlendEnable, false);
            // Lighting goes back to the state read at the start, while alpha blending is left off.
            graphicWindow.device.SetRenderState(RenderState.Lighting, lightingWasOn);
        }
        
        /// <summary>
        /// Draws every lattice point as a small square in screen space, colored by its weight or
        /// symmetry state. Each point writes four pre-transformed vertices and six indices into the
        /// reused renderVertices_Lattice and renderVerticesIndices_Lattice buffers, which must
        /// already hold at least pointCount * 4 and pointCount * 6 entries. One indexed call then
        /// draws all squares at once.
        /// </summary>
        private void DrawLatticeVertex()
        {
            // Each square spans vertexSize pixels, from center - halfSize to center + halfSize on
            // both axes.
            float halfSize = (AnimationDesignGraphicWindow.vertexSize / 2f);
            CustomVertex.TransformedColored[] renderVertices_Lattice = this.renderVertices_Lattice;
            int[] renderVerticesIndices_Lattice = this.renderVerticesIndices_Lattice;
            int upperBound = this.ar_LatticeVertexs.GetUpperBound(0);
            int upperBound1 = this.ar_LatticeVertexs.GetUpperBound(1);
            int upperBound2 = this.ar_LatticeVertexs.GetUpperBound(2);
            // This index picks which of the four stored screen positions of a point is used below.
            int currentPresentTargetIndex = this.modelDesigner.graphicWindow.CurrentPresentTargetIndex;
            int pointIndex = 0;
            // pointCount is the product of the three dimension lengths; a 3 by 3 by 3 lattice
            // gives 27 points, 108 vertices, 162 indices and 54 triangles.
            int pointCount = ((upperBound + 1) * (upperBound1 + 1) * (upperBound2 + 1));
            // ModelDesigner.SetLatticeArrayIndex runs only when symmetry display is on and this
            // component has a symmetry axis (symmetryAxis above -1), and it runs before any point
            // color is picked.
            if (this.modelDesigner.symmetryShowRequired && this.symmetryAxis > -1)
            {
                ModelDesigner.SetLatticeArrayIndex(this);
            }
            // The loop order is dimension 0, then 2, then 1, and pointIndex numbers the points in that
            // order.
            for (int i = 0; i <= upperBound; i++)
            {
                for (int j = 0; j <= upperBound2; j++)
                {
                    for (int k = 0; k <= upperBound1; k++)
                    {
                        // A negative weight w blends from MiddleWeightColor toward ZeroWeightColor
                        // by -w, a positive one from MiddleWeightColor toward SelectedColor by w,
                        // and a weight of exactly zero uses vertexNormalColor.
                        int argb = Color.Blue.ToArgb();
                        if (this.ar_LatticeVertexs[i, k, j].weight < 0f)
                        {
                            argb = ColorOperator.Lerp(Vertex.MiddleWeightColor, Vertex.ZeroWeightColor, -this.ar_LatticeVertexs[i, k, j].weight).ToArgb();
                        }
                        else if (this.ar_LatticeVertexs[i, k, j].weight > 0f)
                        {
                            argb = ColorOperator.Lerp(Vertex.MiddleWeightColor, Vertex.SelectedColor, this.ar_LatticeVertexs[i, k, j].weight).ToArgb();
                        }
                        else
                        {
                            argb = Vertex.vertexNormalColor;
                        }
                        // With symmetry display on, GetSymmetryLatticeVertexColor decides the
                        // color and overrides the weight color.
                        if (this.modelDesigner.symmetryShowRequired)
                        {
                            argb = this.GetSymmetryLatticeVertexColor(this.ar_LatticeVertexs[i, k, j]);
                        }
                        Vector3 vPos;
                        // Targets 0, 1 and 2 read scrPt0 to scrPt2; any other index, including 3
                        // or a negative one, falls to scrPt3.
                        switch (currentPresentTargetIndex)
                        {
                            case 0:
                                vPos = this.ar_LatticeVertexs[i, k, j].scrPt0;
                                break;
                            case 1:
                                vPos = this.ar_LatticeVertexs[i, k, j].scrPt1;
                                break;
                            case 2:
                                vPos = this.ar_LatticeVertexs[i, k, j].scrPt2;
                                break;
                            default:
                                vPos = this.ar_LatticeVertexs[i, k, j].scrPt3;
                                break;
                        }
                        // Hidden points are moved far off screen instead of being skipped. This
                        // keeps the quad layout and the triangle count pointCount * 2 fixed.
                        if (this.ar_LatticeVertexs[i, k, j].hidden)
                        {
                            vPos.X = -1.0E+07f;
                            vPos.Y = -1.0E+07f;
                        }
                        // Only X and Y of the screen position place the square; Z becomes the
                        // depth of all four corners and W is 1, as pre-transformed vertices take
                        // it.
                        Vector2 center = new Vector2(vPos.X, vPos.Y);
                        Vector2 topLeft = center + new Vector2(-halfSize, -halfSize);
                        Vector2 topRight = center + new Vector2(halfSize, -halfSize);
                        Vector2 bottomRight = center + new Vector2(halfSize, halfSize);
                        Vector2 bottomLeft = center + new Vector2(-halfSize, halfSize);
                        // Point pointIndex owns vertices pointIndex * 4 to pointIndex * 4 + 3,
                        // with the corners in the order top-left, top-right, bottom-right,
                        // bottom-left.
                        renderVertices_Lattice[pointIndex * 4].Position = new Vector4(topLeft.X, topLeft.Y, vPos.Z, 1f);
                        renderVertices_Lattice[pointIndex * 4].Color = argb;
                        renderVertices_Lattice[pointIndex * 4 + 1].Position = new Vector4(topRight.X, topRight.Y, vPos.Z, 1f);
                        renderVertices_Lattice[pointIndex * 4 + 1].Color = argb;
                        renderVertices_Lattice[pointIndex * 4 + 2].Position = new Vector4(bottomRight.X, bottomRight.Y, vPos.Z, 1f);
                        renderVertices_Lattice[pointIndex * 4 + 2].Color = argb;
                        renderVertices_Lattice[pointIndex * 4 + 3].Position = new Vector4(bottomLeft.X, bottomLeft.Y, vPos.Z, 1f);
                        renderVertices_Lattice[pointIndex * 4 + 3].Color = argb;
                        // The two triangles are corners 0-1-2 and 0-2-3, which share the diagonal
                        // from top-left to bottom-right. For pointIndex 2 the vertices are 8 to
                        // 11, and index slots 12 to 17 receive 8, 9, 10, 8, 10, 11.
                        renderVerticesIndices_Lattice[pointIndex * 6] = pointIndex * 4;
                        renderVerticesIndices_Lattice[pointIndex * 6 + 1] = pointIndex * 4 + 1;
                        renderVerticesIndices_Lattice[pointIndex * 6 + 2] = pointIndex * 4 + 2;
                        renderVerticesIndices_Lattice[pointIndex * 6 + 3] = pointIndex * 4;
                        renderVerticesIndices_Lattice[pointIndex * 6 + 4] = pointIndex * 4 + 2;
                        renderVerticesIndices_Lattice[pointIndex * 6 + 5] = pointIndex * 4 + 3;
                        pointIndex++;
                    }
                }
            }
            Device device = this.modelDesigner.graphicWindow.device;
            // TransformedColored vertices skip the world transform set in DrawLatticeLine, so the
            // squares keep a fixed pixel size at any zoom.
            device.VertexFormat = CustomVertex.TransformedColored.Format;
            device.SetTexture(0, null);
            // Two triangles per point give pointCount * 2 primitives, and the 32-bit index format
            // matches the int index buffer.
            device.DrawIndexedUserPrimitives(SlimDX.Direct3D9.PrimitiveType.TriangleList, 0, renderVertices_Lattice.GetUpperBound(0) + 1, (pointCount * 2), renderVerticesIndices_Lattice, SlimDX.Direct3D9.Format.Index32, renderVertices_Lattice, CustomVertex.TransformedColored.Size);
        }

        /// <summary>
        /// Draws the lattice for the current present target. It returns early for a non-lattice
        /// component, during screen snapshot rendering, with no character holder, when
        /// latticeRenderBlocked is set, when either preview flag is on, or in silhouette preview.
        /// Otherwise it prepares and colors the line vertices, draws the lines, and then draws the
        /// points only when the later checks pass.
        /// </summary>
        public void RenderLattice()
        {

            if (!this.IsLatticeObject)
            {
                return;
            }
            if (this.modelDesigner.graphicWindow.renderingScrSnapShot)
            {
                return;
            }
            if (base.characterHolder == null)
            {
                return;
            }
            if (this.latticeRenderBlocked)
            {
                return;
            }
            // Either preview flag alone is enough to skip lattice drawing in this pass.
            bool previewShown = false;


            if (this.modelDesigner.graphicWindow.PreviewInSelectedViewportEnabled)
            {
                previewShown = true;
            }
            if (this.modelDesigner.graphicWindow.PreviewEnabledInInactiveViewport)
            {
                previewShown = true;
            }

            if (previewShown)
            {
                return;
            }
            if (this.modelDesigner.graphicWindow.RenderPreviewObjectInSilhouette)
            {
                return;
            }
            // BuildLatticeLineverts runs before UpdateLatticeLinevertsData, which receives the
            // chosen color, and both run ahead of DrawLatticeLine.
            this.BuildLatticeLineverts();
            int argb;
            // Selection comes first, then frozen state, then whether this lattice binds any object
            // (latticeDeformContents non-empty). A selected lattice with bound objects gets the
            // highlight color and one without gets HardEdgeColor; an unselected one gets
            // EdgeNormalColor2 with bound objects and EdgeNormalColorInactive without.
            if (((CharacterHolder)base.characterHolder).Selected)
            {
                if (this.latticeDeformContents != null && this.latticeDeformContents.Count > 0)
                {
                    argb = AnimationDesignGraphicWindow.modelHighlightColor.ToArgb();
                }
                else
                {
                    argb = ModelDesigner.HardEdgeColor.ToArgb();
                }
            }
            else if (((CharacterHolder)base.characterHolder).freezed)
            {
                argb = ModelDesigner.EdgeColorFreeze;
            }
            else if (this.latticeDeformContents != null && this.latticeDeformContents.Count > 0)
            {
                argb = ModelDesigner.EdgeNormalColor2;
            }
            else
            {
                argb = ModelDesigner.EdgeNormalColorInactive;
            }
            int lineColor = argb;
            // While the holder's creating flag is set, CreationEdgeColor replaces any of those
            // colors.
            if (((CharacterHolder)base.characterHolder).creating)
            {
                lineColor = ModelDesigner.CreationEdgeColor.ToArgb();
            }
            this.UpdateLatticeLinevertsData(lineColor);
            this.DrawLatticeLine();
            // UpdateLatticeVertexScreenPositionInfo runs after the lines and before the early
            // returns below, so it runs whenever lines are drawn, even when no points follow.
            this.UpdateLatticeVertexScreenPositionInfo();
            // Points are drawn only in the present target that is currently selected.
            if (!this.modelDesigner.graphicWindow.IsCurrentPresentTargetSelected)
            {
                return;
            }
            // Points also need symmetry display or a vertex, edge or polygon object mode, and then
            // a selected holder.
            if (!this.modelDesigner.symmetryShowRequired && this.modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.vertex && this.modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.edge && this.modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.polygon)
            {
                return;
            }
            if (!((CharacterHolder)base.characterHolder).Selected)
            {
                return;
            }
            this.DrawLatticeVertex();
        }

        /// <summary>
        /// Reports whether any entry of latticeDeformContents belongs to the given holder, compared
        /// by reference; a null list gives false.
        /// </summary>
        public bool LatticeDeformInfoContains(CharacterHolder character)
        {
            if (this.latticeDeformContents != null)
            {
                foreach (LatticeDeformContent content in this.latticeDeformContents)
                {
                    if (ReferenceEquals(content.character, character))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Removes the first entry that matches the given holder by reference. Before removal it
        /// clears vPos_LatticeSet on each listed vertex that BaseVertex.ContainedInComponent
        /// accepts, in every component entry, and leaves vPos_XXX as it is. A list emptied this way
        /// is set back to null, matching the null checks used by the other methods. Returns true
        /// only when an entry was found.
        /// </summary>
        public bool RemoveLatticeDeformInfo(CharacterHolder character)
        {
            if (this.latticeDeformContents != null)
            {
                foreach (LatticeDeformContent content in this.latticeDeformContents)
                {
                    if (ReferenceEquals(content.character, character))
                    {
                        foreach (LatticeDeformContent.ComponentLatticeDeformContent content2 in content.componentDeformContents)
                        {
                            // A component entry may have a null verts array, and then it is
                            // skipped.
                            if (content2.verts != null)
                            {
                                foreach (Vertex vertex in content2.verts)
                                {
                                    if (BaseVertex.ContainedInComponent(vertex))
                                    {
                                        // The flag is cleared in the geometry info of the vertex's
                                        // own component, found through vertexIndexInArray.
                                        vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_LatticeSet = false;
                                    }
                                }
                            }
                        }
                        // The removal from the list being enumerated is followed at once by
                        // return, so the foreach never moves on after the change.
                        this.latticeDeformContents.Remove(content);
                        if (this.latticeDeformContents.Count == 0)
                        {
                            this.latticeDeformContents = null;
                        }
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Removes only the component entry for c inside the entry of c's holder, clearing
        /// vPos_LatticeSet on its vertices the same way. A holder entry left empty is dropped, and
        /// an emptied list becomes null. Returns false when no entry refers to both
        /// c.characterHolder and c.
        /// </summary>
        public bool RemoveLatticeDeformInfo(Component c)
        {
            if (this.latticeDeformContents != null)
            {
                foreach (LatticeDeformContent content in this.latticeDeformContents)
                {
                    if (ReferenceEquals(content.character, c.characterHolder))
                    {
                        foreach (LatticeDeformContent.ComponentLatticeDeformContent content2 in content.componentDeformContents)
                        {
                            if (ReferenceEquals(content2.component, c))
                            {
                                if (content2.verts != null)
                                {

                                    foreach (Vertex vertex1 in content2.verts)
                                    {
                                        if (BaseVertex.ContainedInComponent(vertex1))
                                        {
                                            vertex1.component.ar_VertexGeometryInfos[vertex1.vertexIndexInArray].vPos_LatticeSet = false;
                                        }
                                    }
                                }
                                // Both collections change inside their own foreach loops, and the
                                // return below ends both loops before either enumerator moves on.
                                content.componentDeformContents.Remove(content2);
                                if (content.componentDeformContents.Count == 0)
                                {
                                    this.latticeDeformContents.Remove(content);
                                }
                                if (this.latticeDeformContents.Count == 0)
                                {
                                    this.latticeDeformContents = null;
                                }
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Empties the list but leaves it non-null, and unlike the remove methods it leaves
        /// vPos_LatticeSet unchanged on every vertex.
        /// </summary>
        public void ClearLatticeDeformInfo()
        {
            if (this.latticeDeformContents != null)
            {
                this.latticeDeformContents.Clear();
            }
        }
        
        /// <summary>
        /// Shows one message box per component entry, listing each bound vertex's position in verts
        /// and its vPos_XXX value, one per line separated by carriage returns. It expects
        /// latticeDeformContents and every verts array to be non-null.
        /// </summary>
        public static void ShowLatticeDeformContent(Component cLattice)
        {
            foreach (LatticeDeformContent content in cLattice.latticeDeformContents)
            {
                foreach (LatticeDeformContent.ComponentLatticeDeformContent content2 in content.componentDeformContents)
                {
                    string message = string.Empty;
                    int lastIndex = content2.verts.GetUpperBound(0);
                    for (int i = 0; i <= lastIndex; i++)
                    {
                        // Each position is read from content2.component's geometry array at the
                        // vertex's vertexIndexInArray.
                        message = message + i.ToString() + ", " + content2.component.ar_VertexGeometryInfos[content2.verts[i].vertexIndexInArray].vPos_XXX.ToString() + "\r";
                    }
                    MessageBox.Show(message);
                }
            }
        }
        
        /// <summary>
        /// Calls the four-argument form with includeAll false, so vertices outside the lattice box
        /// are not clamped into it.
        /// </summary>
        public void BuildLatticeDeformContent(CharacterHolder character, bool isFromObjectTransformOp, bool inSubobjectMode)
        {
            this.BuildLatticeDeformContent(character, isFromObjectTransformOp, inSubobjectMode, false);
        }

        /// <summary>
        /// Binds a character's vertices to lattice cells. First, positions in the character's
        /// existing entry are restored from vPos_Lattice. If any of that entry's component entries
        /// is fixed, the cell data of its existing vertices is then recomputed in place; otherwise
        /// a new entry is built from the vertices of every component that fall inside the box. Each
        /// bound vertex gets a cell index per axis and its fraction of the whole lattice extent per
        /// axis.
        /// </summary>
        public void BuildLatticeDeformContent(CharacterHolder character, bool isFromObjectTransformOp, bool inSubobjectMode, bool includeAll)
        {
            if (!this.IsLatticeObject)
            {
                return;
            }
            // Only mesh objects are bound; camera objects, objects with isGuidLineObject set and
            // instances are skipped.
            if (((!character.isMeshObject | character.IsCameraObject) | character.isGuidLineObject) || character.isInstance)
            {
                return;
            }
            // Dimension 0 pairs with lattice_length and X, dimension 1 with lattice_height and Y,
            // and dimension 2 with lattice_width and Z.
            int countX = this.ar_LatticeVertexs.GetLength(0);
            int countY = this.ar_LatticeVertexs.GetLength(1);
            int countZ = this.ar_LatticeVertexs.GetLength(2);
            // allAxesFlat is true only when all three extents are below refValBig_Lattice, and then no
            // vertex is bound. widthFlat to heightFlat each mark a single flat axis, whose cell index is
            // left at its starting value.
            bool allAxesFlat = (((this.lattice_width < refValBig_Lattice) && (this.lattice_length < refValBig_Lattice)) & (this.lattice_height < refValBig_Lattice));
            bool widthFlat = this.lattice_width < refValBig_Lattice;
            bool lengthFlat = this.lattice_length < refValBig_Lattice;
            bool heightFlat = this.lattice_height < refValBig_Lattice;
            // Ratios that lie within this distance outside 0 to 1 still count as inside and are
            // then clamped into the range.
            double tolerance = 9.999999974752427E-07;
            // The margin is one ten-thousandth of the widest cell spacing; a lattice 10 long with
            // 5 points along X has a spacing of 2.5 and, if that is the widest, a margin of
            // 0.00025.
            float boundsMargin = (0.0001f * Math.Max((float)(this.lattice_width / (double)((countZ - 1))), Math.Max((float)(this.lattice_length / (double)((countX - 1))), (float)(this.lattice_height / (double)((countY - 1))))));
            // For a call from an object transform, each listed vertex of this character's entry
            // with vPos_LatticeSet set has vPos_XXX restored from vPos_Lattice and the flag
            // cleared. Its symmetrical vertex gets the same treatment when symmetry is on and the
            // component has a symmetry axis.
            if (isFromObjectTransformOp && this.latticeDeformContents != null)
            {
                foreach (LatticeDeformContent characterContent in this.latticeDeformContents)
                {
                    if (ReferenceEquals(characterContent.character, character))
                    {
                        foreach (LatticeDeformContent.ComponentLatticeDeformContent componentContent in characterContent.componentDeformContents)
                        {
                            // A component entry is used only while its holder's components still
                            // include the component's mostSubDivisionMeshComponent and verts is
                            // non-null.
                            if (componentContent.component.characterHolder.components.Contains(componentContent.component.mostSubDivisionMeshComponent) && componentContent.verts != null)
                            {
                                int lastVertexIndex = componentContent.verts.GetUpperBound(0);
                                for (int k = 0; k <= lastVertexIndex; k++)
                                {
                                    if (BaseVertex.ContainedInComponent(componentContent.verts[k]) && componentContent.component.ar_VertexGeometryInfos[componentContent.verts[k].vertexIndexInArray].vPos_LatticeSet)
                                    {
                                        componentContent.component.ar_VertexGeometryInfos[componentContent.verts[k].vertexIndexInArray].vPos_LatticeSet = false;
                                        componentContent.component.ar_VertexGeometryInfos[componentContent.verts[k].vertexIndexInArray].vPos_XXX = componentContent.component.ar_VertexGeometryInfos[componentContent.verts[k].vertexIndexInArray].vPos_Lattice;
                                        if (this.modelDesigner.IsSymmetryFlagOn && (componentContent.component.symmetryAxis > -1))
                                        {
                                            BaseVertex symmetricalVertex = BaseVertex.GetSymmetricalVertex(componentContent.verts[k]);
                                            if ((!ReferenceEquals(symmetricalVertex, null) && componentContent.component.ar_VertexGeometryInfos[symmetricalVertex.vertexIndexInArray].vPos_LatticeSet))
                                            {
                                                componentContent.component.ar_VertexGeometryInfos[symmetricalVertex.vertexIndexInArray].vPos_LatticeSet = false;
                                                componentContent.component.ar_VertexGeometryInfos[symmetricalVertex.vertexIndexInArray].vPos_XXX = componentContent.component.ar_VertexGeometryInfos[symmetricalVertex.vertexIndexInArray].vPos_Lattice;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Only the first entry matching the character is handled.
                        break;
                    }
                }
            }
            ArrayList keptContents = new ArrayList();
            // hasFixedContent is true when the first entry for this character has a component
            // entry with isContentFixed set; it selects the in-place refresh below over a rebuild.
            bool hasFixedContent = false;
            if (this.latticeDeformContents != null)
            {
                foreach (LatticeDeformContent characterContent in this.latticeDeformContents)
                {
                    if (ReferenceEquals(characterContent.character, character))
                    {
                        foreach (LatticeDeformContent.ComponentLatticeDeformContent componentContent in characterContent.componentDeformContents)
                        {
                            if (componentContent.isContentFixed)
                            {
                                hasFixedContent = true;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            // This pass restores positions from vPos_Lattice for the character's entry on every
            // call, whatever isFromObjectTransformOp is, and collects that entry into
            // characterContents.
            if (this.latticeDeformContents != null)
            {
                ArrayList characterContents = new ArrayList();
                foreach (LatticeDeformContent characterContent in this.latticeDeformContents)
                {
                    if (ReferenceEquals(characterContent.character, character))
                    {
                        characterContents.Add(characterContent);
                        foreach (LatticeDeformContent.ComponentLatticeDeformContent componentContent in characterContent.componentDeformContents)
                        {
                            if (componentContent.component.characterHolder.components.Contains(componentContent.component.mostSubDivisionMeshComponent) && componentContent.verts != null)
                            {
                                int lastVertexIndex = componentContent.verts.GetUpperBound(0);
                                for (int l = 0; l <= lastVertexIndex; l++)
                                {
                                    if (BaseVertex.ContainedInComponent(componentContent.verts[l]) && componentContent.component.ar_VertexGeometryInfos[componentContent.verts[l].vertexIndexInArray].vPos_LatticeSet)
                                    {
                                        componentContent.component.ar_VertexGeometryInfos[componentContent.verts[l].vertexIndexInArray].vPos_LatticeSet = false;
                                        componentContent.component.ar_VertexGeometryInfos[componentContent.verts[l].vertexIndexInArray].vPos_XXX = componentContent.component.ar_VertexGeometryInfos[componentContent.verts[l].vertexIndexInArray].vPos_Lattice;
                                        if (this.modelDesigner.IsSymmetryFlagOn && (componentContent.component.symmetryAxis > -1))
                                        {
                                            BaseVertex vertex2 = BaseVertex.GetSymmetricalVertex(componentContent.verts[l]);
                                            if ((!ReferenceEquals(vertex2, null) && componentContent.component.ar_VertexGeometryInfos[vertex2.vertexIndexInArray].vPos_LatticeSet))
                                            {
                                                componentContent.component.ar_VertexGeometryInfos[vertex2.vertexIndexInArray].vPos_LatticeSet = false;
                                                componentContent.component.ar_VertexGeometryInfos[vertex2.vertexIndexInArray].vPos_XXX = componentContent.component.ar_VertexGeometryInfos[vertex2.vertexIndexInArray].vPos_Lattice;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
                }
                // The matches sit in a separate list, so removing them from latticeDeformContents
                // here changes no collection that a foreach is walking. Without a fixed entry, a
                // transform call drops the old entry before the rebuild below adds a new one.
                foreach (LatticeDeformContent characterContent in characterContents)
                {
                    if (hasFixedContent)
                    {
                        keptContents.Add(characterContent);
                    }
                    else if (isFromObjectTransformOp)
                    {
                        this.latticeDeformContents.Remove(characterContent);
                    }
                }
            }
            // The refresh path keeps the existing vertex list and weights and only recomputes
            // cellPositions and the three cell index arrays. latticeDeformContents is non-null
            // here, because hasFixedContent can only be set when it is.
            if (hasFixedContent)
            {
                foreach (LatticeDeformContent characterContent in this.latticeDeformContents)
                {
                    if (!ReferenceEquals(characterContent.character, character))
                    {
                        continue;
                    }
                    foreach (LatticeDeformContent.ComponentLatticeDeformContent componentContent in characterContent.componentDeformContents)
                    {
                        // The double negation means the component entry is handled only when its
                        // holder still holds mostSubDivisionMeshComponent and verts is non-null.
                        if (!((!componentContent.component.characterHolder.components.Contains(componentContent.component.mostSubDivisionMeshComponent) | (componentContent.verts == null))))
                        {
                            Component component = componentContent.component;
                            // The component's combined matrix times the inverse of the lattice's
                            // carries a component-local position into lattice-local space, where
                            // the lattice is centered on the origin.
                            Matrix toLatticeSpace = component.frame.CombinedTransformationMatrix * Matrix.Invert(this.frame.CombinedTransformationMatrix);
                            // latticeOrigin is minus half of each extent, so subtracting it moves
                            // the lattice corner to zero: with lattice_length 10, local X -5
                            // becomes 0 and local X 5 becomes 10.
                            Vector3 latticeOrigin = new Vector3((float)(-this.lattice_length / 2.0), (float)(-this.lattice_height / 2.0), (float)(-this.lattice_width / 2.0));
                            int lastVertexIndex = componentContent.verts.GetUpperBound(0);
                            for (int n = 0; n <= lastVertexIndex; n++)
                            {
                                if (BaseVertex.ContainedInComponent(componentContent.verts[n]))
                                {
                                    Vertex vertex = componentContent.verts[n];
                                    Vector3 latticePos = Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, toLatticeSpace) - latticeOrigin;
                                    // includeAll clamps the point into the box first, so every
                                    // vertex passes the bounds test and lands in a border cell.
                                    // With lattice_length 10, X 12 becomes 10, relX becomes 1.0
                                    // and cellX becomes countX - 2.
                                    if (includeAll)
                                    {
                                        latticePos.X = Math.Max(0f, Math.Min(this.lattice_length, latticePos.X));
                                        latticePos.Y = Math.Max(0f, Math.Min(this.lattice_height, latticePos.Y));
                                        latticePos.Z = Math.Max(0f, Math.Min(this.lattice_width, latticePos.Z));
                                    }
                                    // A vertex that fails the bounds test keeps -1 in every cell
                                    // index and 0 in every fraction, and in this path it still
                                    // stays in the list with those values.
                                    int cellX = -1;
                                    int cellY = -1;
                                    int cellZ = -1;
                                    float fracX = 0f;
                                    float fracY = 0f;
                                    float fracZ = 0f;
                                    // The test accepts points up to boundsMargin outside each
                                    // face, and it rejects every point when all axes are flat.
                                    if (!allAxesFlat && ((latticePos.X + boundsMargin) > 0f) && ((latticePos.X - boundsMargin) < this.lattice_length) && ((latticePos.Y + boundsMargin) > 0f) && ((latticePos.Y - boundsMargin) < this.lattice_height) && ((latticePos.Z + boundsMargin) > 0f) && ((latticePos.Z - boundsMargin) < this.lattice_width))
                                    {
                                        cellX = 0;
                                        cellY = 0;
                                        cellZ = 0;
                                        if (!lengthFlat)
                                        {
                                            // The stored fraction is of the whole extent, not of
                                            // the cell: with countX 5 and relX 0.6 the fraction is
                                            // 0.6 and the cell is (int)2.4 = 2.
                                            double relX = ((latticePos.X / this.lattice_length));
                                            if ((!double.IsInfinity(relX) && !double.IsNaN(relX) && ((relX > -tolerance) && (relX < (1.0 + tolerance)))))
                                            {
                                                relX = Math.Max(0.0, Math.Min(1.0, relX));
                                                fracX = (float)relX;
                                                // The cell index is capped at countX - 2 so that a
                                                // vertex on the far face lands in the last cell and
                                                // never one past it, since a cell needs a point at
                                                // index + 1. With countX = 5 and t = 1.0, (int)(1.0 *
                                                // 4) = 4 becomes 3, while t = 0.6 gives (int)2.4 =
                                                // 2.
                                                cellX = Math.Min(countX - 2, (int)(relX * (countX - 1)));
                                            }
                                        }
                                        if (!heightFlat)
                                        {
                                            double relY = ((latticePos.Y / this.lattice_height));
                                            if ((!double.IsInfinity(relY) && !double.IsNaN(relY) && ((relY > -tolerance) && (relY < (1.0 + tolerance)))))
                                            {
                                                relY = Math.Max(0.0, Math.Min(1.0, relY));
                                                fracY = (float)relY;
                                                cellY = Math.Min(countY - 2, (int)(relY * (countY - 1)));
                                            }
                                        }
                                        if (!widthFlat)
                                        {
                                            double relZ = ((latticePos.Z / this.lattice_width));
                                            if ((!double.IsInfinity(relZ) && !double.IsNaN(relZ) && ((relZ > -tolerance) && (relZ < (1.0 + tolerance)))))
                                            {
                                                relZ = Math.Max(0.0, Math.Min(1.0, relZ));
                                                fracZ = (float)relZ;
                                                cellZ = Math.Min(countZ - 2, (int)(relZ * (countZ - 1)));
                                            }
                                        }
                                    }
                                    // Results are written at the vertex's own index n, which keeps
                                    // these arrays aligned with verts.
                                    componentContent.cellPositions[n] = new Vector3(fracX, fracY, fracZ);
                                    componentContent.cellIndicesX[n] = cellX;
                                    componentContent.cellIndicesY[n] = cellY;
                                    componentContent.cellIndicesZ[n] = cellZ;
                                }
                            }
                        }
                    }
                    // Only the first entry for this character is refreshed, and the rebuild branch
                    // does not run.
                    return;
                }
            }
            else
            {
                // The rebuild path makes one component entry per component of the character,
                // starting from empty lists.
                ArrayList componentContents = new ArrayList();
                foreach (Component component2 in character.components)
                {
                    Component component3 = component2;
                    // For a subdivided component the base mesh component is used, so binding reads
                    // that component's vertices and positions.
                    if (component2.Subdivided)
                    {
                        component3 = (Component)component2.baseMeshComponent;
                    }
                    Matrix toLatticeSpace = component3.frame.CombinedTransformationMatrix * Matrix.Invert(this.frame.CombinedTransformationMatrix);
                    Vector3 latticeOrigin = new Vector3((float)(-this.lattice_length / 2.0), (float)(-this.lattice_height / 2.0), (float)(-this.lattice_width / 2.0));
                    ArrayList boundVertices = new ArrayList();
                    ArrayList weights = new ArrayList();
                    ArrayList cellPositions = new ArrayList();
                    ArrayList cellIndicesX = new ArrayList();
                    ArrayList cellIndicesY = new ArrayList();
                    ArrayList cellIndicesZ = new ArrayList();
                    // Fractions are clamped to the range held in these two values, 0 to 1.
                    double minFraction = 0.0;
                    double maxFraction = 1.0;
                    foreach (Vertex vertex3 in component3.ar_Vertexs)
                    {
                        // In sub-object mode only vertices with a nonzero weight are tested;
                        // otherwise every vertex is tested, and none are when all axes are flat.
                        if (!allAxesFlat && (!inSubobjectMode || (vertex3.weight != 0f)))
                        {
                            Vector3 latticePos = Vector3.TransformCoordinate(component3.ar_VertexGeometryInfos[vertex3.vertexIndexInArray].vPos_XXX, toLatticeSpace) - latticeOrigin;
                            if (includeAll)
                            {
                                latticePos.X = Math.Max(0f, Math.Min(this.lattice_length, latticePos.X));
                                latticePos.Y = Math.Max(0f, Math.Min(this.lattice_height, latticePos.Y));
                                latticePos.Z = Math.Max(0f, Math.Min(this.lattice_width, latticePos.Z));
                            }
                            int cellX = -1;
                            int cellY = -1;
                            int cellZ = -1;
                            float fracX = 0f;
                            float fracY = 0f;
                            float fracZ = 0f;
                            if ((((latticePos.X + boundsMargin) > 0f) && ((latticePos.X - boundsMargin) < this.lattice_length) && ((latticePos.Y + boundsMargin) > 0f) && ((latticePos.Y - boundsMargin) < this.lattice_height) && ((latticePos.Z + boundsMargin) > 0f) && ((latticePos.Z - boundsMargin) < this.lattice_width)))
                            {
                                // Points that passed the test by no more than boundsMargin beyond a face
                                // are pulled onto that face, so the ratios below fall in 0 to 1.
                                latticePos.X = Math.Max(0f, Math.Min(this.lattice_length, latticePos.X));
                                latticePos.Y = Math.Max(0f, Math.Min(this.lattice_height, latticePos.Y));
                                latticePos.Z = Math.Max(0f, Math.Min(this.lattice_width, latticePos.Z));
                                if (!lengthFlat)
                                {
                                    double relX = ((latticePos.X / this.lattice_length));
                                    if ((!double.IsInfinity(relX) && !double.IsNaN(relX) && ((relX > -tolerance) && (relX < (1.0 + tolerance)))))
                                    {
                                        relX = Math.Max(minFraction, Math.Min(maxFraction, relX));
                                        fracX = (float)relX;
                                        // This uses the same cap as the refresh path. With countX =
                                        // 5 and t = 1.0 the cell is 3, the last one that has a
                                        // point at index + 1.
                                        cellX = Math.Min(countX - 2, (int)(relX * (countX - 1)));
                                    }
                                }
                                if (!heightFlat)
                                {
                                    double relY = ((latticePos.Y / this.lattice_height));
                                    if ((!double.IsInfinity(relY) && !double.IsNaN(relY) && ((relY > -tolerance) && (relY < (1.0 + tolerance)))))
                                    {
                                        relY = Math.Max(minFraction, Math.Min(maxFraction, relY));
                                        fracY = (float)relY;
                                        cellY = Math.Min(countY - 2, (int)(relY * (countY - 1)));
                                    }
                                }
                                if (!widthFlat)
                                {
                                    double relZ = ((latticePos.Z / this.lattice_width));
                                    if ((!double.IsInfinity(relZ) && !double.IsNaN(relZ) && ((relZ > -tolerance) && (relZ < (1.0 + tolerance)))))
                                    {
                                        relZ = Math.Max(minFraction, Math.Min(maxFraction, relZ));
                                        fracZ = (float)relZ;
                                        cellZ = Math.Min(countZ - 2, (int)(relZ * (countZ - 1)));
                                    }
                                }
                            }
                            // A vertex is bound only when each cell index lies from 0 to count -
                            // 2, so its cell always has a next point. A flat axis keeps -1 in this
                            // path, so any single flat axis keeps every vertex out.
                            if ((((cellX > -1) && (cellX < (countX - 1))) && ((cellY > -1) && (cellY < (countY - 1))) && ((cellZ > -1) && (cellZ < (countZ - 1)))))
                            {
                                boundVertices.Add(vertex3);
                                // In sub-object mode the vertex's own weight is stored; otherwise
                                // the weight is 1.
                                weights.Add(inSubobjectMode ? vertex3.weight : 1f);
                                cellPositions.Add(new Vector3(fracX, fracY, fracZ));
                                cellIndicesX.Add(cellX);
                                cellIndicesY.Add(cellY);
                                cellIndicesZ.Add(cellZ);
                            }
                        }
                    }
                    // In sub-object mode a component with no bound vertices gets no entry;
                    // otherwise an entry is made even when it is empty.
                    if (!inSubobjectMode || (boundVertices.Count > 0))
                    {
                        // The six lists grow together, so index m refers to the same vertex in
                        // every array.
                        Vertex[] vertexArray = new Vertex[boundVertices.Count];
                        float[] weightArray = new float[boundVertices.Count];
                        Vector3[] cellPositionArray = new Vector3[boundVertices.Count];
                        int[] cellIndexArrayX = new int[boundVertices.Count];
                        int[] cellIndexArrayY = new int[boundVertices.Count];
                        int[] cellIndexArrayZ = new int[boundVertices.Count];
                        int lastVertexIndex = boundVertices.Count - 1;
                        for (int m = 0; m <= lastVertexIndex; m++)
                        {
                            vertexArray[m] = (Vertex)boundVertices[m];
                            weightArray[m] = (float)weights[m];
                            cellPositionArray[m] = (Vector3)cellPositions[m];
                            cellIndexArrayX[m] = (int)cellIndicesX[m];
                            cellIndexArrayY[m] = (int)cellIndicesY[m];
                            cellIndexArrayZ[m] = (int)cellIndicesZ[m];
                        }
                        // The entry records component3, which is the base mesh component when the
                        // character's component is subdivided.
                        LatticeDeformContent.ComponentLatticeDeformContent newComponentContent = new LatticeDeformContent.ComponentLatticeDeformContent(component3, inSubobjectMode, vertexArray, weightArray, cellPositionArray, cellIndexArrayX, cellIndexArrayY, cellIndexArrayZ);
                        componentContents.Add(newComponentContent);
                    }
                }
                // In sub-object mode the character entry is added only when it has at least one
                // component entry, and otherwise it is always added; the list is created on first
                // use.
                if (!inSubobjectMode || (componentContents.Count > 0))
                {
                    LatticeDeformContent newContent = new LatticeDeformContent(character, componentContents);
                    if (this.latticeDeformContents == null)
                    {
                        this.latticeDeformContents = new ArrayList();
                    }
                    this.latticeDeformContents.Add(newContent);
                }
            }
        }
        
        /// <summary>
        /// Returns the characters of entries that also appear in
        /// modelDesigner.meshSplineCharacters, in list order, as a new list; with a null or empty
        /// entry list it returns a fresh empty list.
        /// </summary>
        public ArrayList RetrieveLatticeDeformObjects(bool unconditional)
        {
            if ((this.latticeDeformContents == null) || (this.latticeDeformContents.Count == 0))
            {
                return new ArrayList();
            }
            ArrayList characters = new ArrayList();
            foreach (LatticeDeformContent content in this.latticeDeformContents)
            {
                if (this.modelDesigner.meshSplineCharacters.Contains(content.character))
                {
                    characters.Add(content.character);
                }
            }
            return characters;
        }
    }
}
