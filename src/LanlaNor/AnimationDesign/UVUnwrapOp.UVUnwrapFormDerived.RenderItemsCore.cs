/*
 * Draws the UV editor's contents, either onto a Direct2D bitmap render target (RenderItemsCore) or
 * through Direct3D9 sprites and lines (RenderItems_3D). Both paths first refresh island visibility
 * and the render lists. They then mark which vertices are selectable by walking the outer edges of
 * visible polygons, and draw pelt-unfold pulling. Next come vertex markers in a fixed order:
 * locked, soft-selected, selected, overlapping. Last are debug test lines and points, and island
 * rectangles are recomputed even after a drawing error. Per-frame state lives in flags on UVVertex
 * (selectable, generalFlag, generalFlag1, selectionWeight) and on edges (drawFlag), which each
 * pass resets before setting. The Direct2D path also outlines other mesh objects' UV polygons and
 * seams, mapping UV values to pixels as txPt plus value times txSize.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing;
using LanlaNor;
using SlimDX;
using SlimDX.Direct2D;
using SlimDX.Direct3D9;
using Brush = SlimDX.Direct2D.Brush;

namespace LanlaNor.AnimationDesign
{
	public partial class UVUnwrapOp : BaseModelingOperation
	{
        partial class UVUnwrapFormDerived : UVUnwrapForm
		{
			#region Fields

            /// <summary>
            /// Soft-selected vertices read by both render paths; items are cast to UVVertex, and
            /// only those marked selectable in the current frame are drawn, tinted by their
            /// selectionWeight.
            /// </summary>
            ArrayList softedSelectedVerts_Render = new ArrayList();

            #endregion // Fields

            #region Rendering

            /// <summary>
            /// Direct2D rendering of one frame. txSize and txPt convert normalized UV to pixels,
            /// e.g. u 0.5 with width 512 and txPt.X 20 lands near x 276. When exporting is true,
            /// pelt pulling and all vertex markers are skipped, and other objects' UVObject.visible
            /// flags stay false while their outlines and seams are still drawn.
            /// </summary>
            private void RenderItemsCore(Size txSize, Point txPt, bool exporting, bool randomLineColor)
            {
                // These two calls run before anything below iterates islands_Render, polys_Render,
                // verts_Render or vertsSelected_Render, so the whole frame works from the
                // refreshed state.
                SetIslandRenderVisibleStates();
                CollectRenderItems();
                bool renderLines = true;
                try
                {
                    // The float widths feed the Direct2D draw calls: lineWidthF is used for vertex
                    // boxes, outlines and seams, and selectionLineWidthF for the test overlays.
                    var outlineWidth = GetLineWidth(1);
                    var selectionLineWidth = GetLineWidth(2);
                    var lineWidthF = GetLineWidthF(1);
                    var selectionLineWidthF = GetLineWidthF(2);
                    {
                        // Background polygons are drawn first, then foreground polygons, then
                        // edges, so each later layer paints over the earlier one and the vertex
                        // markers drawn further down sit on top of all of them.
                        RenderPolygons(true);
                        RenderPolygons(false);
                        RenderEdges();
                        // Every vertex starts the frame unselectable; only endpoints of outer
                        // edges reached in the island loop below become selectable again, so
                        // vertices of hidden polygons or filtered islands cannot keep last frame's
                        // state.
                        foreach (var item in verts_Render)
                        {
                            ((UVVertex)item).selectable = false;
                        }

                        // Clearing drawFlag on the outer edges of visible polygons lets the island
                        // loop treat each edge object once even when it is listed in several
                        // polygons.
                        foreach (UVPoly uvpoly in polys_Render)
                        {
                            // A polygon counts as visible when it is not hidden and either
                            // showSelectedPolysOnly is off or the polygon is selected; with
                            // showSelectedPolysOnly on, an unselected polygon is skipped entirely.
                            if (!uvpoly.poly.hidden && (!showSelectedPolysOnly || uvpoly.poly.selected))
                            {
                                for (int ie = 0; ie < uvpoly.outerEdges.Length; ie++)
                                {
                                    uvpoly.outerEdges[ie].drawFlag = false;
                                }
                            }
                        }

                    }

                    // Counts islands that pass the filter here and keeps counting through other
                    // objects' islands further down.
                    int currentIslandIndex = 0;
                    bool isInPeltUnwrapMode = false;
            
                    for (int isl = 0; isl < islands_Render.Count; isl++)
                    {
                        var island = (UVIsland)islands_Render[isl];

                        // In quick unwrap mode with exactly one unfold group bound to an island,
                        // only that island is processed. With zero or several groups, or a group
                        // without an island, every island is processed.
                        if (operation.isInQuickUnwrapMode && operation.peltUnfoldGroups != null && operation.peltUnfoldGroups.Count == 1)
                        {
                            var gr = (UnfoldGroup)operation.peltUnfoldGroups[0];
                            if (gr.island != null)
                            {
                                if (island != gr.island)
                                {
                                    continue;
                                }
                            }
                        }
                        currentIslandIndex++;

                        foreach (UVPoly uvpoly in island.uvPolys)
                        {
                            if (!uvpoly.poly.hidden && (!showSelectedPolysOnly || uvpoly.poly.selected))
                            {
                                for (int ie = 0; ie < uvpoly.outerEdges.Length; ie++)
                                {
                                    // The first visit to an edge sets drawFlag, so a second
                                    // polygon sharing that edge does no repeated work; both
                                    // endpoints become selectable.
                                    if (!uvpoly.outerEdges[ie].drawFlag)
                                    {
                                        uvpoly.outerEdges[ie].drawFlag = true;
                                        UVVertex v1 = uvpoly.outerEdges[ie].vertA;
                                        UVVertex v2 = uvpoly.outerEdges[ie].vertB;
                                        v1.selectable = true;
                                        v2.selectable = true;
                                    }
                                }
                            }
                        }
                    }

                    // Interactive overlays belong only to on-screen rendering; export output skips
                    // pulling and every vertex marker.
                    if (!exporting)
                    {
                        //peplt unfold group pulling
                        if (!isInPeltUnwrapMode && operation.peltUnfoldGroups != null && renderLines)
                        {
                            foreach (UnfoldGroup ufg in operation.peltUnfoldGroups)
                            {
                                if (ufg.mainBorder != null)
                                {
                                    ufg.RenderPulling(txSize, txPt);
                                    isInPeltUnwrapMode = true;
                                }
                            }
                        }

                        // Vertex markers appear only outside quick unwrap mode and when there are
                        // no pelt unfold groups.
                        if (!operation.isInQuickUnwrapMode && !HasPeltUnfoldGroups)
                        {
                            //draw actual uv vertices
                            {
                                // generalFlag marks selected vertices and generalFlag1 marks
                                // selectable soft-selected ones; both are cleared first so marks
                                // from the previous frame cannot hide vertices in the locked pass.
                                foreach (UVVertex v in verts_Render)
                                {
                                    v.generalFlag = false;
                                    v.generalFlag1 = false;
                                }

                                foreach (var item in vertsSelected_Render)
                                {
                                    ((UVVertex)item).generalFlag = true;
                                }

                                foreach (UVVertex waitingVert in softedSelectedVerts_Render)
                                {
                                    if (waitingVert.selectable)
                                    {
                                        waitingVert.generalFlag1 = true;
                                    }
                                }

                                // Locked vertices that are neither selected nor soft-selected get
                                // an outline in vertexBrush; selected and soft-selected locked
                                // vertices are left for the later passes, which draw them in their
                                // own colours.
                                foreach (UVVertex item in verts_Render)
                                {
                                    if (item.locked && !item.generalFlag && !item.generalFlag1 && item.selectable)
                                    {
                                        if (renderLines)
                                        {
                                            // While the view is being navigated, markers are
                                            // skipped once uvVerticesInternal holds 5000 or more
                                            // entries; at 4999 they are still drawn.
                                            if (!isInViewNavigationMode || uvVerticesInternal.Count < 5000)
                                            {
                                                if (item.locked)
                                                {
                                                    if (renderLines)
                                                    {
                                                        ((RenderTarget)bitmapTarget).DrawRectangle(vertexBrush, item.rect2, lineWidthF);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }


                                // Soft-selected vertices are drawn after the locked pass and
                                // before the selected pass, so a fully selected vertex ends up on
                                // top.
                                foreach (UVVertex v in softedSelectedVerts_Render)
                                {
                                    if (!isInViewNavigationMode || uvVerticesInternal.Count < 5000)
                                    {
                                        if (v.selectable)
                                        {
                                            // The colour is blended from softSelectionColor toward
                                            // selectionColor by the vertex's selectionWeight.
                                            Color clr = ColorOperator.Lerp(this.softSelectionColor, selectionColor, v.selectionWeight);
                                            // One brush is shared by all soft-selected vertices,
                                            // so its colour must be set before each vertex's draw
                                            // call.
                                            vertexSoftSelectedBrush.Color = (SlimDX.Color4)clr;
                                            // Locked vertices are outlined using rect2 and
                                            // unlocked ones are filled using rect, matching the
                                            // style of the locked and selected passes.
                                            if (v.locked)
                                            {

                                                if (renderLines)
                                                {
                                                    ((RenderTarget)bitmapTarget).DrawRectangle(vertexSoftSelectedBrush, v.rect2, lineWidthF);
                                                }
                                            }
                                            else
                                            {
                                                ((RenderTarget)bitmapTarget).FillRectangle(vertexSoftSelectedBrush, v.rect);
                                            }
                                        }
                                    }
                                }


                                // Selected vertices are drawn last among the regular markers,
                                // covering any locked or soft-selected marker at the same spot.
                                foreach (UVVertex v in vertsSelected_Render)
                                {
                                    if (!isInViewNavigationMode || uvVerticesInternal.Count < 5000)
                                    {
                                        // Selected vertices are pinned to weight 1, so any later
                                        // soft-selection blend for them yields the full selection
                                        // colour.
                                        v.selectionWeight = 1.0f;
                                        if (v.locked)
                                        {

                                            if (renderLines)
                                            {
                                                ((RenderTarget)bitmapTarget).DrawRectangle(vertexSelectedBrush, v.rect2, lineWidthF);
                                            }
                                        }
                                        else
                                        {

                                            ((RenderTarget)bitmapTarget).FillRectangle(vertexSelectedBrush, v.rect);

                                        }

                                    }
                                }

                                // Overlapping vertices are boxed in the overlap brush and every
                                // edge attached to them is redrawn in edgeBrush. This pass is not
                                // limited by the 5000-vertex navigation rule.
                                foreach (UVVertex v in overlappingVerts)
                                {

                                    ((RenderTarget)bitmapTarget).DrawRectangle(vertexOverlapBrush, v.rect2, lineWidthF);

                                    for (int iu = 0; iu < v.uvEdges.Count; iu++)
                                    {
                                        var uve = (UVEdge)v.uvEdges[iu];
                                        var uvidxA = uve.vertA;
                                        var uvidxB = uve.vertB;
                                        if (renderLines)
                                        {
                                            ((RenderTarget)bitmapTarget).DrawLine(edgeBrush, uvidxA.pos.X, uvidxA.pos.Y, uvidxB.pos.X, uvidxB.pos.Y, lineWidthF, strokeStyle_Solid);
                                        }
                                    }
                                }

                            }
                        }
                    }

                    // UVs of other mesh objects are drawn under the same mode condition as the
                    // vertex markers, and also when exporting.
                    if (!operation.isInQuickUnwrapMode && !HasPeltUnfoldGroups)
                    {
                        //handle other uv objects
                        bool showAll = showUVOfAllObjects;
                        bool showVisible = showUVOfAllVisibleObjects;
                        bool showSeamsOnly = ShowInactiveUVSeamEdgesOnly;
                        // All cached UV objects start hidden; only those drawn in this pass are
                        // set visible again, and only when not exporting.
                        foreach (UVObject obj in component_uvObject_table.Values)
                        {
                            obj.visible = false;
                        }

                        // Only mesh characters are considered, and selected characters are skipped
                        // here.
                        foreach (CharacterHolder meshObject in operation.modelDesigner.meshSplineCharacters)
                        {
                            //A shape has components too. Only meshes are relevant for this operation.
                            if (meshObject.isMeshObject && !meshObject.Selected)
                            {
                                // When HasContents is true and this character holds the current
                                // component, the visibility filter is bypassed. Otherwise a hidden
                                // character needs showAll, and a visible one needs showAll or
                                // showVisible.
                                if (!HasContents || meshObject != ComponentCurrent.characterHolder)
                                {
                                    if (meshObject.hidden_XXX)
                                    {
                                        if (!showAll)
                                        {
                                            continue;
                                        }
                                    }
                                    else if (!showAll && !showVisible)
                                    {
                                        continue;
                                    }
                                }

                                // A subdivided component is replaced by its base mesh component.
                                // Both the original and the base are compared with
                                // ComponentCurrent, so the current component is never drawn as
                                // another object.
                                foreach (Component componentValue in meshObject.components)
                                {
                                    var component = componentValue;
                                    if (component.Subdivided)
                                    {
                                        component = component.baseMeshComponent;
                                    }
                                    if (component != ComponentCurrent && componentValue != ComponentCurrent)
                                    {
                                        // The same hidden and visible rule as for characters,
                                        // applied when either the component or its base is hidden.
                                        if (component.hidden || componentValue.hidden)
                                        {
                                            if (!showAll)
                                            {
                                                continue;
                                            }
                                        }
                                        else if (!showAll && !showVisible)
                                        {
                                            continue;
                                        }

                                        // Components with no UV object are skipped.
                                        UVObject obj = GetUVObject(component);
                                        
                                        if (obj != null)
                                        {
                                            if (!exporting)
                                            {
                                                obj.visible = true;
                                            }

                                            foreach (UVIsland island in obj.uvIslands)
                                            {
                                                currentIslandIndex++;
                                                // Seams of other objects use seamBrush, while their
                                                // polygon outlines use edgeBrush.
                                                var brush = seamBrush;
                                                var edges = island.seamEdges;

                                                // With only inactive seams shown, polygon outlines
                                                // and the full position update are skipped; only
                                                // seam endpoints are repositioned below.
                                                if (!showSeamsOnly)
                                                {
                                                    if (island.uvVertices != null)
                                                    {
                                                        for (int l = 0; l < island.uvVertices.Count; l++)
                                                        {
                                                            UVVertex v = (UVVertex)island.uvVertices[l];
                                                            // Rounds half away from zero before truncating. For
                                                            // example, vagu 0.25 with width 1024 and txPt.X 10
                                                            // gives 256.5, which truncates to 256, so X is 266.
                                                            // vagu -0.001 gives -1.524, which truncates to -1.
                                                            v.pos.X = txPt.X + (int)(v.vagu * txSize.Width + Math.Sign(v.vagu) * 0.5f);
                                                            v.pos.Y = txPt.Y + (int)(v.vagv * txSize.Height + Math.Sign(v.vagv) * 0.5f);
                                                        }

                                                        float minX;
                                                        float maxX;
                                                        float minY;
                                                        float maxY;
                                                        //draw polygons
                                                        {

                                                            foreach (UVPoly pty in island.uvPolys)
                                                            {
                                                                PathGeometry geo;


                                                                // The cached point array is reused when its length
                                                                // still matches the polygon's vertex count, and
                                                                // reallocated otherwise.
                                                                if (pty.pts == null || pty.pts.Length != pty.uvVertices.Count)
                                                                {
                                                                    pty.pts = new Point[pty.uvVertices.Count];
                                                                }

                                                                // The bounding box starts inverted so the first
                                                                // point sets all four bounds.
                                                                minX = float.MaxValue;
                                                                maxX = float.MinValue;
                                                                minY = float.MaxValue;
                                                                maxY = float.MinValue;
                                                                // Copies each vertex position into pts while
                                                                // extending the polygon's pixel bounding box.
                                                                for (int iu = 0; iu < pty.pts.Length; iu++)
                                                                {
                                                                    pty.pts[iu] = ((UVVertex)pty.uvVertices[iu]).pos;

                                                                    if (minX > pty.pts[iu].X)
                                                                    {
                                                                        minX = pty.pts[iu].X;
                                                                    }
                                                                    if (maxX < pty.pts[iu].X)
                                                                    {
                                                                        maxX = pty.pts[iu].X;
                                                                    }
                                                                    if (minY > pty.pts[iu].Y)
                                                                    {
                                                                        minY = pty.pts[iu].Y;
                                                                    }
                                                                    if (maxY < pty.pts[iu].Y)
                                                                    {
                                                                        maxY = pty.pts[iu].Y;
                                                                    }
                                                                }
                                                                // If a polygon has no vertices, the bounds stay
                                                                // inverted, their difference is negative and passes
                                                                // the size test, and pts[0] then throws; the catch
                                                                // moves on to the next polygon.
                                                                try
                                                                {
																	//this check skips oversized geometry
																	if (maxX - minX < geometrySizeThreshold && maxY - minY < geometrySizeThreshold)
                                                                    {
																		// A new PathGeometry is built for each polygon and
																		// disposed once it has been drawn.
																		using (geo = new PathGeometry(factory))
                                                                        {

                                                                            using (GeometrySink sink = geo.Open())
                                                                            {

                                                                                // The figure starts at the first point and adds a
                                                                                // line to each later one; EndFigure with Closed
                                                                                // joins the last point back to the first.
                                                                                sink.BeginFigure(pty.pts[0], FigureBegin.Filled);
                                                                                for (int iu = 1; iu < pty.pts.Length; iu++)
                                                                                {
                                                                                    sink.AddLine(pty.pts[iu]);
                                                                                }
                                                                                sink.EndFigure(FigureEnd.Closed);
                                                                                // The sink must be closed before the geometry can be
                                                                                // drawn.
                                                                                sink.Close();
                                                                            }
                                                                            ((RenderTarget)bitmapTarget).DrawGeometry(geo, edgeBrush, lineWidthF, strokeStyle_Solid);
                                                                        }
                                                                    }
                                                                }
                                                                catch (Exception er)
                                                                {

                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // Endpoints of every seam edge are flagged first,
                                                // then each flagged vertex is repositioned once with
                                                // its flag cleared, so a vertex shared by several
                                                // seams is not recomputed; the lines are drawn only
                                                // after all positions are updated.
                                                if (edges != null)
                                                {
                                                    foreach (UVEdge uve in edges)
                                                    {
                                                        uve.vertA.generalFlag = true;
                                                        uve.vertB.generalFlag = true;
                                                    }
                                                    if (edges.Length > 0)
                                                    {
                                                        // Repositioning runs serially when multithreading is
                                                        // disabled, and in parallel otherwise.
                                                        if (AbstractGraphicWindow.MultiThreadingDisabled || edges.Length < 1)
                                                        {
                                                            for (int l = 0; l < edges.Length; l++)
                                                            {
                                                                UVEdge uve = edges[l];
                                                                if (uve.vertA.generalFlag)
                                                                {
                                                                    uve.vertA.generalFlag = false;
                                                                    UVVertex v1 = uve.vertA;
                                                                    v1.pos.X = txPt.X + (int)(v1.vagu * txSize.Width + Math.Sign(v1.vagu) * 0.5f);
                                                                    v1.pos.Y = txPt.Y + (int)(v1.vagv * txSize.Height + Math.Sign(v1.vagv) * 0.5f);
                                                                }
                                                                if (uve.vertB.generalFlag)
                                                                {
                                                                    uve.vertB.generalFlag = false;
                                                                    UVVertex v2 = uve.vertB;
                                                                    v2.pos.X = txPt.X + (int)(v2.vagu * txSize.Width + Math.Sign(v2.vagu) * 0.5f);
                                                                    v2.pos.Y = txPt.Y + (int)(v2.vagv * txSize.Height + Math.Sign(v2.vagv) * 0.5f);
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {

                                                            // Partitioner.Create splits the edge indices into
                                                            // contiguous ranges and each worker walks one range.
                                                            // A vertex shared by edges in different ranges may
                                                            // be recomputed by more than one worker, and each
                                                            // writes the same value.
                                                            Parallel.ForEach(Partitioner.Create(0, edges.Length), (range, loopState) =>
                                                            {
                                                                for (int i = range.Item1; i < range.Item2; i++)
                                                                {
                                                                    UVEdge uve = edges[i];
                                                                    if (uve.vertA.generalFlag)
                                                                    {
                                                                        uve.vertA.generalFlag = false;
                                                                        UVVertex v1 = uve.vertA;
                                                                        v1.pos.X = txPt.X + (int)(v1.vagu * txSize.Width + Math.Sign(v1.vagu) * 0.5f);
                                                                        v1.pos.Y = txPt.Y + (int)(v1.vagv * txSize.Height + Math.Sign(v1.vagv) * 0.5f);
                                                                    }
                                                                    if (uve.vertB.generalFlag)
                                                                    {
                                                                        uve.vertB.generalFlag = false;
                                                                        UVVertex v2 = uve.vertB;
                                                                        v2.pos.X = txPt.X + (int)(v2.vagu * txSize.Width + Math.Sign(v2.vagu) * 0.5f);
                                                                        v2.pos.Y = txPt.Y + (int)(v2.vagv * txSize.Height + Math.Sign(v2.vagv) * 0.5f);
                                                                    }
                                                                }
                                                            });
                                                        }
                                                    }
                                                    // Seams are drawn only after repositioning finishes,
                                                    // so each line uses the endpoints' current pixel
                                                    // positions.
                                                    foreach (UVEdge uve in edges)
                                                    {
                                                        UVVertex uvidxA = uve.vertA;
                                                        UVVertex uvidxB = uve.vertB;
                                                        if (renderLines)
                                                        {
                                                            ((RenderTarget)bitmapTarget).DrawLine(brush, uvidxA.pos.X, uvidxA.pos.Y, uvidxB.pos.X, uvidxB.pos.Y, lineWidthF, strokeStyle_Solid);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //test drawing
                    for (int i = 0; i < testLinePts.Count / 2; i++)
                    {
                        // testLinePts holds point pairs at indices 2i and 2i+1; because of the
                        // Count / 2 bound, a trailing unpaired entry is ignored. Points are mapped
                        // to pixels without rounding.
                        var pt1 = (PointF)testLinePts[2 * i];
                        var pt2 = (PointF)testLinePts[2 * i + 1];

                        pt1.X = txPt.X + pt1.X * txSize.Width;
                        pt1.Y = txPt.Y + pt1.Y * txSize.Height;
                        pt2.X = txPt.X + pt2.X * txSize.Width;
                        pt2.Y = txPt.Y + pt2.Y * txSize.Height;

                        ((RenderTarget)bitmapTarget).DrawLine(testBrush, pt1.X, pt1.Y, pt2.X, pt2.Y, selectionLineWidthF, strokeStyle_Solid);
                    }

                    foreach (PointF pt1 in testPts)
                    {
                        // Each test point is mapped to pixels and outlined with a 16-pixel box
                        // centred on it, from pt minus 8 on each axis.
                        var pt = (PointF)pt1;

                        pt.X = txPt.X + pt.X * txSize.Width;
                        pt.Y = txPt.Y + pt.Y * txSize.Height;

                        ((RenderTarget)bitmapTarget).DrawRectangle(testBrush, new Rectangle((int)pt.X - 8, (int)pt.Y - 8, 16, 16), selectionLineWidthF, strokeStyle_Solid);
                    }

                }
                catch (Exception err)
                {
                    // A drawing error ends the remaining drawing and is shown only when
                    // DebugingStatic is set; otherwise execution continues silently to the
                    // rectangle update.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(err.ToString());
                    }
                }

                // Runs after the try block so every island's rectangle is recomputed even when
                // drawing failed part way.
                foreach (var item in islands_Render)
                {
                    ((UVIsland)item).ComputeRectangle();
                }
            }

			/// <summary>
			/// Enables source-alpha blending, renders faces of visible islands, then turns blending
			/// off. Faces are drawn on the background pass, or on the foreground pass when
			/// showPolygonSelectionColor is set, and only when polys_Render is not empty.
			/// </summary>
			private void RenderPolygons_3D(bool isForBackGround)
			{
                device.SetRenderState(RenderState.AlphaBlendEnable, true);
                device.SetRenderState(RenderState.SourceBlend, SlimDX.Direct3D9.Blend.SourceAlpha);
                device.SetRenderState(RenderState.DestinationBlend, SlimDX.Direct3D9.Blend.InverseSourceAlpha);
                // The non-short-circuit | is used on two bools, so the result is the same as ||.
                if ((showPolygonSelectionColor | isForBackGround) && polys_Render.Count > 0)
				{
					foreach (var item in islands_Render)
					{
						var island = (UVIsland)item;
                        if (island.renderVisible)
                        {
                            Color clr;
                            // In flipped-island mode, unflipped islands get blue and flipped ones
                            // red. Otherwise the colour moves 0.3 in brightness away from the
                            // background: brightness 0.2 gives 0.5, and 0.8 gives 0.5.
                            if (showFlippedIslands)
                            {
                                if (!island.flipped)
                                {
                                    clr = System.Drawing.Color.Blue;
                                }
                                else
                                {
                                    clr = System.Drawing.Color.Red;
                                }
                            }
                            else
                            {
                                float lightness = bgColor.GetBrightness();
                                if (lightness < 0.5f)
                                {
                                    clr = My3DUtil.GetLinearColorByBrightness(bgColor, lightness + 0.3f);
                                }
                                else
                                {
                                    clr = My3DUtil.GetLinearColorByBrightness(bgColor, lightness - 0.3f);
                                }
                            }

                            island.RenderFaces();

                        }
                    }

                }
                // Blending is switched off again so later device draws start with it disabled.
                device.SetRenderState(RenderState.AlphaBlendEnable, false);
            }

            /// <summary>
            /// Draws the edges of every island marked renderVisible, in list order.
            /// </summary>
            void RenderEdges_3D()
			{
				float outlineWidth = GetLineWidthF(1);
				float selectionLineWidth = GetLineWidthF(2);

				for (int isl = 0; isl < islands_Render.Count; isl++)
				{
					var island = (UVIsland)islands_Render[isl];

                    if (island.renderVisible)
                    {
                        island.RenderEdges();

                    }
                }

            }

            /// <summary>
            /// Draws the vertices of every island marked renderVisible, in list order.
            /// </summary>
            private void RenderVertices_3D()
            {
                for (int isl = 0; isl < islands_Render.Count; isl++)
                {
                    var island = (UVIsland)islands_Render[isl];
                    if (island.renderVisible)
                    {
                        island.RenderVertices();

                    }
                }
            }
            /// <summary>
            /// Direct3D9 rendering of one frame. It follows the Direct2D path's order, but
            /// per-island render data is built first and vertex markers are drawn as sprites. Other
            /// objects' UVs are not drawn here.
            /// </summary>
            protected override void RenderItems_3D(Size txSize, Point txPt)
			{
                SetIslandRenderVisibleStates();
                CollectRenderItems();
				bool renderLines = true;
				try
				{
                    
                    // Render data is built only for visible islands, before the polygon and edge
                    // passes that draw those same islands.
                    foreach (var item in islands_Render)
                    {
                        if (((UVIsland)item).renderVisible)
                        {
                            ((UVIsland)item).BuildRenderData();
                        }
                    }
                    
                    RenderPolygons_3D(true);
					RenderPolygons_3D(false);
					RenderEdges_3D();

					// Selectable state is reset and edge drawFlag cleared exactly as in the
					// Direct2D path, for the same reasons.
					foreach (var item in verts_Render)
					{
						((UVVertex)item).selectable = false;
					}

					foreach (UVPoly uvpoly in polys_Render)
					{
						if (!uvpoly.poly.hidden && (!showSelectedPolysOnly || uvpoly.poly.selected))
						{
							for (int ie = 0; ie < uvpoly.outerEdges.Length; ie++)
							{
								uvpoly.outerEdges[ie].drawFlag = false;
							}
						}
					}

					int currentIslandIndex = 0;
					bool isInPeltUnwrapMode = false;
					for (int isl = 0; isl < islands_Render.Count; isl++)
					{
						var island = (UVIsland)islands_Render[isl];

						// The same single-group quick unwrap filter as in the Direct2D path: only
						// the group's island has its vertices made selectable.
						if (operation.isInQuickUnwrapMode)
						{
							if (operation.peltUnfoldGroups != null)
							{
								if (operation.peltUnfoldGroups.Count == 1)
								{
									var gr = (UnfoldGroup)operation.peltUnfoldGroups[0];
									if (gr.island != null)
									{
										if (island != gr.island)
										{
											continue;
										}
									}
								}
							}
						}

						currentIslandIndex++;

						foreach (UVPoly uvpoly in island.uvPolys)
						{
							if (!uvpoly.poly.hidden && (!showSelectedPolysOnly || uvpoly.poly.selected))
							{
								for (int ie = 0; ie < uvpoly.outerEdges.Length; ie++)
								{
									if (!uvpoly.outerEdges[ie].drawFlag)
									{
										uvpoly.outerEdges[ie].drawFlag = true;
										UVVertex v1 = uvpoly.outerEdges[ie].vertA;
										UVVertex v2 = uvpoly.outerEdges[ie].vertB;
										v1.selectable = true;
										v2.selectable = true;
									}
								}
							}
						}
					}

					//peplt unfold group pulling
					if (!isInPeltUnwrapMode && operation.peltUnfoldGroups != null && renderLines)
					{
						foreach (UnfoldGroup ufg in operation.peltUnfoldGroups)
						{
							if (ufg.mainBorder != null)
							{

								ufg.RenderPulling_3D(txSize, txPt);
								isInPeltUnwrapMode = true;

							}

						}
					}

					if (!operation.isInQuickUnwrapMode && !HasPeltUnfoldGroups)
					{

						//draw locked uv vertices
						{
                            // Every locked vertex is drawn here with alpha blending in
                            // unselectedColor; locked vertices that are also soft-selected or
                            // selected are drawn over again by the later passes in their own
                            // colours.
                            sprite_VertexLocked.Begin(SpriteFlags.AlphaBlend);
                            foreach (UVVertex v in verts_Render)
							{
								if (v.locked)
								{
									if (renderLines)
									{
										if (!isInViewNavigationMode || uvVerticesInternal.Count < 5000)
										{
											if (v.locked)
											{
												// The locked icon is never drawn smaller than
												// lockIniSize. For example, with lockIniSize 16 and
												// rect2.Width 24, the scale is 1.5, the icon spans
												// 24 pixels and its top-left is 12 pixels up and
												// left of pos.
												int rectSize = Math.Max(lockIniSize, v.rect2.Width);
												float tx = (v.pos.X);
												float ty = (v.pos.Y);
												float alphaC = ((float)rectSize) / ((float)lockIniSize);
												// Scaling comes before translation so the icon is
												// enlarged around its own origin and then moved to
												// its top-left corner.
												Matrix mnew = Matrix.Scaling(alphaC, alphaC, 1f) * Matrix.Translation((tx - rectSize / 2f), (ty - (rectSize) / 2f), 0.0f);
												sprite_VertexLocked.Transform = mnew;
                                                sprite_VertexLocked.Draw(vertexTextureLocked, new Rectangle(0, 0, lockIniSize, lockIniSize), new Vector3(0, 0, 0), new Vector3(0, 0, 0), (SlimDX.Color4)unselectedColor);
                                            }

										}

									}
								}
							}
                            sprite_VertexLocked.End();
                        }

						// Two passes keep one sprite batch open at a time: pass 0 draws locked
						// vertices through the alpha-blended locked sprite, and pass 1 draws
						// unlocked ones through the plain sprite. Each Begin is paired with an End
						// in the same pass.
						for (int iv = 0; iv < 2; iv++)
                        {

                            //normal
                            if (iv == 1)
                            {
                                sprite_Vertex.Begin(SpriteFlags.None);
                            }
                            else
                            {
                                sprite_VertexLocked.Begin(SpriteFlags.AlphaBlend);
                            }
                            foreach (UVVertex item in softedSelectedVerts_Render)
                            {
                                var v = item;

                                if (!isInViewNavigationMode || uvVerticesInternal.Count < 5000)
                                {
                                    if (v.selectable)
                                    {
                                        // The colour is blended from softSelectionColor toward
                                        // selectionColor by selectionWeight, and passed directly
                                        // to the draw call.
                                        Color clr = ColorOperator.Lerp(this.softSelectionColor, selectionColor, v.selectionWeight);
                                        if (v.locked)
                                        {

                                            if (iv == 0)
                                            {

                                                int rectSize = Math.Max(lockIniSize, v.rect2.Width);
                                                float tx = (v.pos.X);
                                                float ty = (v.pos.Y);
                                                float alphaC = ((float)rectSize) / ((float)lockIniSize);
                                                Matrix mnew = Matrix.Scaling(alphaC, alphaC, 1f) * Matrix.Translation((tx - rectSize / 2f), (ty - (rectSize) / 2f), 0.0f);
                                                sprite_VertexLocked.Transform = mnew;
                                                sprite_VertexLocked.Draw(vertexTextureLocked, new Rectangle(0, 0, lockIniSize, lockIniSize), new Vector3(0, 0, 0), new Vector3(0, 0, 0), (SlimDX.Color4)clr);

                                            }
                                        }
                                        else
                                        {
                                            if (iv == 1)
                                            {
                                                int sizeVert = UVVertex.RectSize;
                                                // Centres a RectSize square on the vertex, offset by
                                                // one pixel. For example, with RectSize 6 and pos
                                                // (100, 50), the top-left is (98, 48).
                                                sprite_Vertex.Draw(vertexTexture, new Rectangle(0, 0, sizeVert, sizeVert), new Vector3(0, 0, 0), new Vector3(v.pos.X - sizeVert / 2f + 1, v.pos.Y - sizeVert / 2f + 1, 0.0f), (SlimDX.Color4)(clr));
                                            }

                                        }
                                    }
                                }
                            }
                            if (iv == 1)
                            {
                                sprite_Vertex.End();
                            }
                            else
                            {
                                sprite_VertexLocked.End();
                            }

                        }

						// Selected vertices use the same two-pass split, in selectionColor, drawn
						// after soft-selected ones so they appear on top.
						for (int iv = 0; iv < 2; iv++)
						{

                            //normal
                            if (iv == 1)
                            {
                                sprite_Vertex.Begin(SpriteFlags.None);
                            }
                            else
                            {
                                sprite_VertexLocked.Begin(SpriteFlags.AlphaBlend);
                            }
                            foreach (UVVertex v in vertsSelected_Render)
							{
                                if (!isInViewNavigationMode || uvVerticesInternal.Count < 5000)
                                {
                                    // As in the Direct2D path, a selected vertex is pinned to
                                    // weight 1.
                                    v.selectionWeight = 1.0f;
                                    if (v.locked)
                                    {
                                        if (iv == 0)
                                        { 

                                            int rectSize = Math.Max(lockIniSize, v.rect2.Width);
                                            float tx = (v.pos.X);
                                            float ty = (v.pos.Y);
                                            float alphaC = ((float)rectSize) / ((float)lockIniSize);
                                            Matrix mnew = Matrix.Scaling(alphaC, alphaC, 1f) * Matrix.Translation((tx - rectSize / 2f), (ty - (rectSize) / 2f), 0.0f);
                                            sprite_VertexLocked.Transform = mnew;
                                            sprite_VertexLocked.Draw(vertexTextureLocked, new Rectangle(0, 0, lockIniSize, lockIniSize), new Vector3(0, 0, 0), new Vector3(0, 0, 0), (SlimDX.Color4)selectionColor);
                                        }
                                    }
                                    else
									{
                                        if (iv == 1)
                                        {
                                            int sizeVert = UVVertex.RectSize;
                                            sprite_Vertex.Draw(vertexTexture, new Rectangle(0, 0, sizeVert, sizeVert), new Vector3(0, 0, 0), new Vector3(v.pos.X - sizeVert / 2f + 1, v.pos.Y - sizeVert / 2f + 1, 0.0f), (SlimDX.Color4)(selectionColor));

                                        }

                                    }
                                }

                            }
                            if (iv == 1)
                            {
                                sprite_Vertex.End();
                            }
                            else
                            {
                                sprite_VertexLocked.End();
                            }

                        }

						// Overlapping vertices are drawn in overlappingColor through the plain
						// sprite; the break at the end of the loop body means only the iv 0 pass
						// runs.
						for (int iv = 0; iv < 2; iv++)
						{

							if (iv == 0)
							{
								sprite_Vertex.Begin(SpriteFlags.None);
							}
							else
							{
								sprite_VertexLocked.Begin(SpriteFlags.AlphaBlend);
							}
							foreach (UVVertex v in overlappingVerts)
							{

								if (iv == 0)
								{
									int sizeVert = UVVertex.RectSize;
									sprite_Vertex.Draw(vertexTexture, new Rectangle(0, 0, sizeVert, sizeVert), new Vector3(0, 0, 0), new Vector3(v.pos.X - sizeVert / 2f + 1, v.pos.Y - sizeVert / 2f + 1, 0.0f), (SlimDX.Color4)(overlappingColor));

								}

								for (int iu = 0; iu < v.uvEdges.Count; iu++)
								{
									var uve = (UVEdge)v.uvEdges[iu];
									var uvidxA = uve.vertA;
									var uvidxB = uve.vertB;
								}
							}
							if (iv == 0)
							{
								sprite_Vertex.End();
							}
							else
							{
								sprite_VertexLocked.End();
							}
							break;
						}
					}

					//test drawing
					for (int i = 0; i < testLinePts.Count / 2; i++)
					{
						// Test line pairs are mapped to pixels the same way as in the Direct2D
						// path.
						var pt1 = (PointF)testLinePts[2 * i];
						var pt2 = (PointF)testLinePts[2 * i + 1];

						pt1.X = txPt.X + pt1.X * txSize.Width;
						pt1.Y = txPt.Y + pt1.Y * txSize.Height;
						pt2.X = txPt.X + pt2.X * txSize.Width;
						pt2.Y = txPt.Y + pt2.Y * txSize.Height;

                        // Each test segment is drawn as a purple, 2-wide solid line through the
                        // shared line_Grid object. Its pattern, scale and width are set before
                        // every Begin, and the two-element linkDrawPoints buffer is refilled for
                        // each segment.
                        int glboxThickness = 2;
                        Line l = line_Grid;
                        Color clr = System.Drawing.Color.Purple;
                        l.Pattern = LanlaNor.AbstractGraphicWindow.SolidPattern;
                        l.PatternScale = LanlaNor.My3DUtil.GUIScale;
                        l.Width = (float)glboxThickness;
                        l.Begin();
                        linkDrawPoints[0] = new SlimDX.Vector2((float)pt1.X, (float)pt1.Y);
                        linkDrawPoints[1] = new SlimDX.Vector2((float)pt2.X, (float)pt2.Y);
                        l.Draw(linkDrawPoints, (SlimDX.Color4)clr);
                        l.End();
                    }

					foreach (PointF pt1 in testPts)
					{
						var pt = (PointF)pt1;

						pt.X = txPt.X + pt.X * txSize.Width;
						pt.Y = txPt.Y + pt.Y * txSize.Height;

                        // Test points use the locked-vertex icon at least 16 pixels wide, centred
                        // on the point; its scale is rectSize divided by lockIniSize.
                        int rectSize = Math.Max(lockIniSize, 16);
                        float tx = (pt.X);
                        float ty = (pt.Y);
                        float alphaC = ((float)rectSize) / ((float)lockIniSize);
                        Matrix mnew = Matrix.Scaling(alphaC, alphaC, 1f) * Matrix.Translation((tx - rectSize / 2f), (ty - (rectSize) / 2f), 0.0f);
                        sprite_VertexLocked.Transform = mnew;
                        // Each test point opens and closes its own sprite batch, after its
                        // transform has been set.
                        sprite_VertexLocked.Begin(SpriteFlags.None);
                        sprite_VertexLocked.Draw(vertexTextureLocked, new Rectangle(0, 0, lockIniSize, lockIniSize), new Vector3(0, 0, 0), new Vector3(0, 0, 0), (SlimDX.Color4)Color.Purple);
                        sprite_VertexLocked.End();
                    }

				}
				catch (Exception err)
				{
					// As in the Direct2D path, errors are shown only when DebugingStatic is set.
					if (AbstractGraphicWindow.DebugingStatic)
					{
						MessageBox.Show(err.ToString());
					}
				}

				// Island rectangles are recomputed after the try block, whether or not drawing
				// succeeded.
				foreach (var item in islands_Render)
				{
					((UVIsland)item).ComputeRectangle();
				}
			}

            #endregion // Rendering
        }
	}
}
