/*
 * Draws the UV layout of the current mesh component into a texture-space view, for the screen or
 * for export, and fills and outlines the same layout through Direct2D for the rendered view.
 * DrawItemsCore draws the active islands at the pixel positions already stored on their vertices,
 * but computes positions for other objects' vertices from their texture coordinates, txSize and
 * txPt. Scratch flags on vertices and edges (selectable, drawFlag, generalFlag, generalFlag1) are
 * reset before each pass that reads them. SetIslandRenderVisibleStates sets the renderVisible
 * flags that RenderPolygons and RenderEdges check before drawing an island.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Concurrent;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using LanlaNor;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        private partial class UVUnwrapFormDerived : UVUnwrapForm
        {

            /// <summary>
            /// Owning operation; supplies modelDesigner, peltUnfoldGroups and isInQuickUnwrapMode,
            /// which decide what gets drawn.
            /// </summary>
            private UVUnwrapOp operation;
            public ArrayList components;
            public ArrayList uvVerticesInternal;
            public ArrayList selectedUVVerticesInternal;
            /// <summary>
            /// Soft-selected vertices; they are drawn and flagged only while their selectable flag
            /// is set, and their marker colour depends on selectionWeight.
            /// </summary>
            private ArrayList softSelectedUVVertices;
            /// <summary>
            /// Polygons of the active component; the selection fill and the drawFlag reset walk
            /// this list, while edge drawing walks each island's own uvPolys.
            /// </summary>
            private ArrayList uvPolys;
            public ArrayList uvIslands;
            /// <summary>
            /// Vertices drawn with an overlappingColor outline plus every edge in their uvEdges
            /// list.
            /// </summary>
            public ArrayList overlappingVerts;
            /// <summary>
            /// Islands and polygons walked by RenderPolygons and RenderEdges; RenderPolygons draws
            /// nothing while polys_Render is empty, even if islands_Render has entries.
            /// </summary>
            private ArrayList islands_Render = new ArrayList();
            private ArrayList polys_Render = new ArrayList();
            private float geometrySizeThreshold = 1E+08f;

            /// <summary>
            /// Holds UVObjects keyed by component; every entry's visible flag is cleared at the
            /// start of each non-quick-unwrap draw, then set again for the ones drawn.
            /// </summary>
            Hashtable component_uvObject_table = new Hashtable();
            #region MyRegion

            public bool HasContents
            {
                // True only when something is selected and the first selected item resolves to a
                // mesh character; DrawItemsCore uses it to decide whether ComponentCurrent's
                // character may be filtered out.
                get { return operation.modelDesigner.Selection.Count > 0 && operation.modelDesigner.FindMeshCharacter(operation.modelDesigner.Selection[0]) != null; }
            }
            public Component ComponentCurrent
            {
                get
                {
                    return comp;
                }
                set
                {
                    comp = value;
                }
            }
            public override Color bgColor
            {
                // Uses element 2 of the colour array GetGradientColors returns for the graphic
                // window's back colour and 10; RenderPolygons derives its island fill from this
                // colour.
                get { return My3DUtil.GetGradientColors(graphicWindow.BackColor, 10)[2]; }
            }
            public override Color selectionColor
            {
                get { return Color.FromArgb(255, 255, 0, 0); }
            }
            protected override Color softSelectionColor
            {
                get { return Color.FromArgb(255, 0, 255, 0); }
            }
            protected override Color unselectedColor
            {
                get { return Color.Blue; }
            }

            /// <summary>
            /// exporting forces fixed line widths, skips the selection fill, seam and selected-edge
            /// pens, vertex markers and pulling lines, and leaves inactive UVObjects marked hidden;
            /// randomLineColor only takes effect together with exporting. txSize and txPt scale and
            /// offset texture coordinates to pixels.
            /// </summary>
            private void DrawItemsCore(Graphics graphics, Size txSize, Point txPt, bool exporting, bool randomLineColor)
            {
                bool drawingForScreen = true;
                try
                {
                    #region MyRegion

                    // On screen the widths come from GetLineWidth; an export always uses 1 for
                    // thin lines and 2 for the thick selection pen.
                    int lw1 = GetLineWidth(1);
                    if (exporting)
                    {
                        lw1 = 1;
                    }
                    int lw2 = GetLineWidth(2);
                    if (exporting)
                    {
                        lw2 = 2;
                    }

                    // pen1 draws test lines and points, pen2 ordinary edges, pen3 selected edges
                    // in edge mode and pen5 seam edges.
                    Pen pen1 = new Pen(Color.Pink, 4);
                    Pen pen2 = new Pen(this.lineColor, lw1);

                    Pen pen3 = new Pen(this.lineColor_Selected, lw1);
                    Pen pen5 = new Pen(this.seamColor, lw1);

                    // pen4 is the pen for ordinary edges; it points at a per-island random-colour
                    // pen during export and is set back to pen2 after each island.
                    Pen pen4 = pen2;
                    // The translucent fill for selected polygons is skipped in quick unwrap mode,
                    // during export and when showPolygonSelectionColor is off.
                    if (!operation.isInQuickUnwrapMode && !exporting && showPolygonSelectionColor && drawingForScreen)
                    {
                        // The alpha is clamped to 0..255 before Color.FromArgb, so a
                        // polyColorOpacity of 300 gives 255 and -5 gives 0 instead of an
                        // ArgumentException.
                        using (SolidBrush brush2 = new SolidBrush(Color.FromArgb(Math.Max(0, Math.Min(255, this.polyColorOpacity)), this.polyColor)))
                        {
                            if (uvPolys.Count > 0)
                            {
                                foreach (UVPoly poly in uvPolys)
                                {
                                    if (!poly.poly.hidden && poly.poly.selected)
                                    {
                                        // The cached point array is reused and only reallocated
                                        // when the vertex count changed, so redraws avoid an
                                        // allocation per polygon.
                                        if ((poly.pts == null) || (poly.pts.Length != poly.uvVertices.Count))
                                        {
                                            poly.pts = new Point[poly.uvVertices.Count];
                                        }
                                        for (int i = 0; i < poly.pts.Length; i++)
                                        {
                                            poly.pts[i] = ((UVVertex)poly.uvVertices[i]).pos;
                                        }
                                        // The GraphicsPath is kept on the polygon and Reset rather
                                        // than recreated; without Reset, AddLines would append to
                                        // the previous frame's outline.
                                        if (poly.path == null)
                                        {
                                            poly.path = new System.Drawing.Drawing2D.GraphicsPath();
                                        }
                                        else
                                        {
                                            poly.path.Reset();
                                        }
                                        poly.path.AddLines(poly.pts);
                                        graphics.FillPath(brush2, poly.path);
                                    }
                                }
                            }
                        }
                    }
                    // Every vertex starts unselectable; only endpoints of edges drawn below become
                    // selectable again, so vertices of hidden or filtered polygons cannot be
                    // picked.
                    foreach (UVVertex vert in uvVerticesInternal)
                    {
                        vert.selectable = false;
                    }
                    // drawFlag is cleared on the outer edges of every polygon that will be drawn,
                    // so an edge shared by two polygons is drawn only by the first one reached.
                    foreach (UVPoly poly in uvPolys)
                    {
                        if (!poly.poly.hidden)
                        {
                            if ((!showSelectedPolysOnly) || poly.poly.selected)
                            {
                                for (int i = 0; i < poly.outerEdges.Length; i++)
                                {
                                    poly.outerEdges[i].drawFlag = false;
                                }
                            }
                        }
                    }
                    // Random export colours come from this seed plus ten times an island counter;
                    // with randSeed 250 the first island uses 260, the second 270, and the counter
                    // keeps rising into the inactive objects below.
                    int randSeed = DateTime.Now.Millisecond;
                    int seedVar = 0;

                    foreach (UVIsland island in uvIslands)
                    {
                        
                        // With exactly one unfold group in quick unwrap mode, only that group's
                        // island is drawn; if the group has no island, every island is drawn.
                        if (operation.isInQuickUnwrapMode &&
                            operation.peltUnfoldGroups != null &&
                            operation.peltUnfoldGroups.Count == 1)
                        {
                            UnfoldGroup group = (UnfoldGroup)operation.peltUnfoldGroups[0];
                            if (group.island != null && island != group.island)
                            {
                                continue;
                            }
                        }

                        seedVar++;

                        Pen customPen = null;


                        // Each island gets its own randomly coloured pen on export, disposed at
                        // the end of this island's pass.
                        if (exporting && randomLineColor)
                        {
                            customPen = new Pen(CreateBasicObjectOp.GetRandomColorCore(randSeed + (10 * seedVar)), lw1);
                            pen4 = customPen;
                        }
 
                        for (int i = 0; i < island.uvPolys.Count; i++)
                        {
                            UVPoly uvPoly = (UVPoly)island.uvPolys[i];
                            if (!uvPoly.poly.hidden)
                            {
                                if ((!showSelectedPolysOnly) || uvPoly.poly.selected)
                                {
                                    for (int j = 0; j < uvPoly.outerEdges.Length; j++)
                                    {
                                        // The first polygon to reach a shared edge draws it and
                                        // sets drawFlag, so later polygons skip it.
                                        if (!uvPoly.outerEdges[j].drawFlag)
                                        {
                                            uvPoly.outerEdges[j].drawFlag = true;
                                            UVVertex uvA = uvPoly.outerEdges[j].vertA;
                                            UVVertex uvB = uvPoly.outerEdges[j].vertB;
                                            if (drawingForScreen)
                                            {
                                                // Pen priority: a selected edge in edge mode uses
                                                // pen3, otherwise a seam edge uses pen5, otherwise
                                                // pen4; during export every edge falls through to
                                                // pen4.
                                                if ((this.objectMode == ObjectMode.edge) && uvPoly.outerEdges[j].selected && !exporting)
                                                {
                                                    graphics.DrawLine(pen3, uvA.pos, uvB.pos);
                                                }
                                                else if (uvPoly.onSeams[j] && !exporting)
                                                {
                                                    graphics.DrawLine(pen5, uvA.pos, uvB.pos);
                                                }
                                                else
                                                {
                                                    graphics.DrawLine(pen4, uvA.pos, uvB.pos);
                                                }
                                            }
                                            // Both endpoints become selectable here even if the
                                            // same vertices were already marked by an earlier
                                            // edge.
                                            uvA.selectable = true;
                                            uvB.selectable = true;
                                        }
                                    }
                                }
                            }
                        }

                        // This block runs once per island pass, after that island's edges, and
                        // redraws the markers of all vertices, so the selectable flags it reads
                        // cover the islands handled so far.
                        if (!exporting)
                        {
                            if (operation.peltUnfoldGroups != null && drawingForScreen)
                            {
                                foreach (UnfoldGroup group in operation.peltUnfoldGroups)
                                {
                                    group.DrawPulling(graphics, txSize, txPt);
                                }
                            }

                            using (Brush brushSelection = new SolidBrush(this.selectionColor))
                            {
                                using (Brush brushUnSelected = new SolidBrush(this.unselectedColor))
                                {
                                    
                                    using (Pen penSelection = new Pen(brushSelection, lw2))
                                    {
                                        using (Pen penSelection2 = new Pen(brushSelection, lw1))
                                        {
                                            using (Pen penSelection3 = new Pen(brushUnSelected, lw1))
                                            {
                                                using (Pen penSelection4 = new Pen(brushUnSelected, lw1))
                                                {

                                                    // generalFlag marks hard-selected vertices and
                                                    // generalFlag1 marks selectable soft-selected ones;
                                                    // both are cleared first so flags from an earlier
                                                    // pass do not leak in.
                                                    foreach (UVVertex vertex in uvVerticesInternal)
                                                    {
                                                        vertex.generalFlag = false;
                                                        vertex.generalFlag1 = false;
                                                    }
                                                    foreach (UVVertex vertex in selectedUVVerticesInternal)
                                                    {
                                                        vertex.generalFlag = true;
                                                    }
                                                    foreach (UVVertex vertex in softSelectedUVVertices)
                                                    {
                                                        if (vertex.selectable)
                                                        {
                                                            vertex.generalFlag1 = true;
                                                        }
                                                    }
                                                    // Draws only unselected, non-soft-selected,
                                                    // selectable points. holderHasSelected is set when any point
                                                    // sharing this point's holder is selected, and that
                                                    // case gets the alternative rectangle (rectB or
                                                    // rect2B).
                                                    foreach (UVVertex vert in uvVerticesInternal)
                                                    {
                                                        if ((!vert.generalFlag && !vert.generalFlag1) && vert.selectable)
                                                        {
                                                            bool holderHasSelected = false;
                                                            foreach (UVVertex vert1 in vert.uvVertexHolder.uvVertices)
                                                            {
                                                                if (vert1.generalFlag)
                                                                {
                                                                    holderHasSelected = true;
                                                                    break;
                                                                }
                                                            }
                                                            if (drawingForScreen)
                                                            {
                                                                // Locked vertices get an outlined rectangle (rect2
                                                                // or rect2B) while unlocked ones get a filled one
                                                                // (rect or rectB).
                                                                if (vert.locked)
                                                                {
                                                                    if (holderHasSelected)
                                                                    {
                                                                        graphics.DrawRectangle(penSelection4, vert.rect2B);
                                                                    }
                                                                    else
                                                                    {
                                                                        graphics.DrawRectangle(penSelection4, vert.rect2);
                                                                    }
                                                                }
                                                                else if (holderHasSelected)
                                                                {
                                                                    graphics.FillRectangle(brushUnSelected, vert.rectB);
                                                                }
                                                                else
                                                                {
                                                                    graphics.FillRectangle(brushUnSelected, vert.rect);
                                                                }

                                                            }

                                                        }
                                                    }

                                                    // Soft-selected markers are drawn after the
                                                    // unselected ones so they sit on top; unselectable
                                                    // soft-selected vertices get no marker.
                                                    foreach (UVVertex vert in softSelectedUVVertices)
                                                    {
                                                        if (vert.selectable)
                                                        {
                                                            if (vert.locked)
                                                            {
                                                                // The colour comes from ColorOperator.Lerp of
                                                                // softSelectionColor, selectionColor and the
                                                                // vertex's selectionWeight; the pen is created and
                                                                // disposed per vertex.
                                                                Pen pen = new Pen(ColorOperator.Lerp(softSelectionColor, this.selectionColor, vert.selectionWeight), (float)lw1);
                                                                graphics.DrawRectangle(pen, vert.rect2);
                                                                pen.Dispose();
                                                            }
                                                            else
                                                            {
                                                                SolidBrush brush = new SolidBrush(ColorOperator.Lerp(softSelectionColor, this.selectionColor, vert.selectionWeight));
                                                                graphics.FillRectangle(brush, vert.rect);
                                                                brush.Dispose();
                                                            }
                                                        }
                                                    }
                                                    // Hard-selected markers are drawn last so they cover
                                                    // soft and unselected ones, and each selected vertex
                                                    // gets selectionWeight 1 whether or not it is
                                                    // selectable.
                                                    foreach (UVVertex vert in selectedUVVerticesInternal)
                                                    {
                                                        vert.selectionWeight = 1f;
                                                        if (vert.locked)
                                                        {
                                                            graphics.DrawRectangle(penSelection2, vert.rect2);
                                                        }
                                                        else
                                                        {
                                                            graphics.FillRectangle(brushSelection, vert.rect);
                                                        }
                                                    }
                                                    // Each overlapping vertex gets an outline in
                                                    // overlappingColor, and every edge in its uvEdges
                                                    // list is drawn with the current pen4.
                                                    foreach (UVVertex vertex in overlappingVerts)
                                                    {
                                                        Pen pen6 = new Pen(overlappingColor, lw1);
                                                        graphics.DrawRectangle(pen6, vertex.rect2);
                                                        pen6.Dispose();
                                                        for (int j = 0; j < vertex.uvEdges.Count; j++)
                                                        {
                                                            UVEdge edge = (UVEdge)vertex.uvEdges[j];
                                                            UVVertex uvA = edge.vertA;
                                                            UVVertex uvB = edge.vertB;
                                                            if (drawingForScreen)
                                                            {
                                                                graphics.DrawLine(pen4, uvA.pos, uvB.pos);

                                                            }
                                                        }
                                                    }

                                                    brushSelection.Dispose();
                                                    brushUnSelected.Dispose();
                                                    penSelection.Dispose();
                                                    penSelection2.Dispose();
                                                    penSelection3.Dispose();
                                                    penSelection4.Dispose();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The island's random pen is released and pen4 restored, so the next
                        // island does not inherit it.
                        if (customPen != null)
                        {
                            customPen.Dispose();
                        }
                        pen4 = pen2;
                    }

                    #endregion

                    // Draws the UVs of other mesh objects and components; the section is skipped
                    // in quick unwrap mode.
                    if (!operation.isInQuickUnwrapMode)
                    {
                        // All cached UVObjects are hidden first; only the ones drawn below are
                        // marked visible again.
                        foreach (UVObject uvobj in component_uvObject_table.Values)
                        {
                            uvobj.visible = false;
                        }
                        // The three display options are read once into locals so every component
                        // in this pass is filtered with the same settings.
                        bool updateShowUVOfAllObjects = showUVOfAllObjects;
                        bool updateShowUVOfAllVisibleObjects = showUVOfAllVisibleObjects;
                        bool updateShowUVOfOtherComponents = this.ShowInactiveUVSeamEdgesOnly;

                        foreach (CharacterHolder ch in operation.modelDesigner.meshSplineCharacters)
                        {
                            if (ch.isMeshObject && !ch.Selected)
                            {
                                // Characters other than the current one are filtered: a hidden one
                                // is kept only with showUVOfAllObjects, a visible one with either
                                // showUVOfAllObjects or showUVOfAllVisibleObjects. Without
                                // contents every unselected character is filtered this way.
                                if (!HasContents || ch != ComponentCurrent.characterHolder)
                                {
                                    if (ch.hidden_XXX)
                                    {
                                        if (!updateShowUVOfAllObjects)
                                        {
                                            continue;
                                        }
                                    }
                                    else if (!updateShowUVOfAllObjects && !updateShowUVOfAllVisibleObjects)
                                    {
                                        continue;
                                    }
                                }
                                foreach (Component comp in ch.components)
                                {
                                    Component comp2 = comp;
                                    // A subdivided component is drawn through its
                                    // baseMeshComponent, and the component is skipped if either
                                    // the original or that base is ComponentCurrent.
                                    if (comp2.Subdivided)
                                    {
                                        comp2 = (Component)comp2.baseMeshComponent;
                                    }
                                    if (comp2 != ComponentCurrent && comp != ComponentCurrent)
                                    {
                                        // The same hidden/visible filter applied to characters is
                                        // repeated here, with a component treated as hidden if
                                        // either it or its base is hidden.
                                        if (comp2.hidden || comp.hidden)
                                        {
                                            if (!updateShowUVOfAllObjects)
                                            {
                                                continue;
                                            }
                                        }
                                        else if (!updateShowUVOfAllObjects && !updateShowUVOfAllVisibleObjects)
                                        {
                                            continue;
                                        }

                                        UVObject uvObject = GetUVObject(comp2);
                                        if (uvObject != null)
                                        {
                                            // Only screen drawing marks a UVObject visible; an
                                            // export draws it but leaves it hidden.
                                            if (!exporting)
                                            {
                                                uvObject.visible = true;
                                            }
                                            foreach (UVIsland island in uvObject.uvIslands)
                                            {
                                                // seedVar keeps counting from the active islands, so
                                                // inactive islands get different random colours from
                                                // them.
                                                seedVar++;

                                                Pen inactivePen = null;
                                                Pen customPen = null;
                                                UVEdge[] edges = null;
                                                // On export every edge of the island is drawn with
                                                // pen4 or a random pen; on screen
                                                // ShowInactiveUVSeamEdgesOnly limits drawing to
                                                // seamEdges with the seam pen, otherwise allEdges
                                                // with pen4.
                                                if (exporting)
                                                {
                                                    if (randomLineColor)
                                                    {
                                                        customPen = new Pen(CreateBasicObjectOp.GetRandomColorCore(randSeed + (10 * seedVar)), lw1);
                                                        pen4 = customPen;
                                                    }
                                                    inactivePen = pen4;
                                                    edges = island.allEdges;
                                                }
                                                else if (updateShowUVOfOtherComponents)
                                                {
                                                    inactivePen = pen5;
                                                    edges = island.seamEdges;
                                                }
                                                else
                                                {
                                                    inactivePen = pen4;
                                                    edges = island.allEdges;
                                                }

                                                if (edges != null)
                                                {

                                                    // Each endpoint is flagged so the loop below
                                                    // computes its position once even when several edges
                                                    // share it; the flag is cleared as soon as the
                                                    // vertex is computed.
                                                    foreach (UVEdge edge in edges)
                                                    {
                                                        edge.vertA.generalFlag = true;
                                                        edge.vertB.generalFlag = true;
                                                    }

                                                    if (edges.Length > 0)
                                                    {
                                                        // MultiThreadingDisabled selects this plain loop;
                                                        // otherwise the else branch splits the edge indices
                                                        // across threads.
                                                        if (AbstractGraphicWindow.MultiThreadingDisabled || edges.Length < 1)
                                                        {
                                                            for (int i = 0; i < edges.Length; i++)
                                                            {
                                                                UVEdge edge = edges[i];
                                                                if (edge.vertA.generalFlag)
                                                                {
                                                                    edge.vertA.generalFlag = false;
                                                                    UVVertex vert = edge.vertA;
                                                                    // Adding half with the coordinate's sign before the
                                                                    // int cast rounds half away from zero; with txPt.X
                                                                    // 10, width 512 and vagu 0.25 the pixel is 10 +
                                                                    // (int)128.5 = 138, and vagu -0.1 gives 10 +
                                                                    // (int)(-51.7) = -41.
                                                                    vert.pos.X = txPt.X + (int)((vert.vagu * txSize.Width) + (Math.Sign(vert.vagu) * 0.5f));
                                                                    vert.pos.Y = txPt.Y + (int)((vert.vagv * txSize.Height) + (Math.Sign(vert.vagv) * 0.5f));
                                                                }
                                                                if (edge.vertB.generalFlag)
                                                                {
                                                                    edge.vertB.generalFlag = false;
                                                                    UVVertex vert = edge.vertB;
                                                                    vert.pos.X = txPt.X + (int)((vert.vagu * txSize.Width) + (Math.Sign(vert.vagu) * .5f));
                                                                    vert.pos.Y = txPt.Y + (int)((vert.vagv * txSize.Height) + (Math.Sign(vert.vagv) * .5f));
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Partitioner.Create(0, n) hands out index ranges
                                                            // [Item1, Item2), each run as a plain loop on one
                                                            // worker, with the same per-vertex work as the
                                                            // serial branch.
                                                            Parallel.ForEach(Partitioner.Create(0, (edges.Length)), (range, loopState) =>
                                                            {
                                                                for (int i = range.Item1; i < range.Item2; i++)
                                                                {
                                                                    UVEdge edge = edges[i];
                                                                    if (edge.vertA.generalFlag)
                                                                    {
                                                                        edge.vertA.generalFlag = false;
                                                                        UVVertex vert = edge.vertA;
                                                                        vert.pos.X = txPt.X + (int)((vert.vagu * txSize.Width) + (Math.Sign(vert.vagu) * 0.5f));
                                                                        vert.pos.Y = txPt.Y + (int)((vert.vagv * txSize.Height) + (Math.Sign(vert.vagv) * 0.5f));
                                                                    }
                                                                    if (edge.vertB.generalFlag)
                                                                    {
                                                                        edge.vertB.generalFlag = false;
                                                                        UVVertex vert = edge.vertB;
                                                                        vert.pos.X = txPt.X + (int)((vert.vagu * txSize.Width) + (Math.Sign(vert.vagu) * .5f));
                                                                        vert.pos.Y = txPt.Y + (int)((vert.vagv * txSize.Height) + (Math.Sign(vert.vagv) * .5f));
                                                                    }
                                                                }
                                                            });
                                                        }
                                                    }

                                                    // Drawing happens only after all positions are
                                                    // computed, so every line uses positions for this
                                                    // txSize and txPt.
                                                    foreach (UVEdge edge in edges)
                                                    {
                                                        UVVertex vert = edge.vertA;
                                                        UVVertex uvB = edge.vertB;

                                                        if (drawingForScreen)
                                                        {
                                                            graphics.DrawLine(inactivePen, vert.pos, uvB.pos);
                                                        }
                                                    }
                                                }

                                                // The random pen is disposed and pen4 restored per
                                                // inactive island, as for the active islands.
                                                if (customPen != null)
                                                {
                                                    customPen.Dispose();
                                                }
                                                pen4 = pen2;

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }


                    // testLinePts holds start and end points in pairs of texture coordinates; with
                    // five entries two lines are drawn and the fifth point is ignored.
                    for (int i = 0; i < testLinePts.Count / 2; i++)
                    {
                        PointF a = (PointF)testLinePts[2 * i];
                        PointF b = (PointF)testLinePts[2 * i + 1];
                        a.X = txPt.X + (a.X * txSize.Width);
                        a.Y = txPt.Y + (a.Y * txSize.Height);

                        b.X = txPt.X + (b.X * txSize.Width);
                        b.Y = txPt.Y + (b.Y * txSize.Height);

                        graphics.DrawLine(pen1, a, b);
                    }

                    foreach (var obj in testPts)
                    {
                        PointF pt = (PointF)obj;
                        pt.X = txPt.X + (pt.X * txSize.Width);
                        pt.Y = txPt.Y + (pt.Y * txSize.Height);
                        // Each test point gets a 16 by 16 square centred on it; texture point
                        // (0.5, 0.5) with size 512 and txPt (10, 10) maps to (266, 266), giving a
                        // square from (258, 258).
                        graphics.DrawRectangle(pen1, new Rectangle((int)pt.X - 8, (int)pt.Y - 8, 16, 16));
                    }

                    // pen4 has been set back to pen2 after every island pass, so both names refer
                    // to the same pen at this point.
                    pen1.Dispose();
                    pen4.Dispose();
                    pen3.Dispose();
                    pen5.Dispose();
                    pen2.Dispose();
                }
                catch (Exception ex)
                {
                    // Any exception in the drawing above ends it early; the message is shown only
                    // when DebugingStatic is set, otherwise it is ignored.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }

                // The base drawing and the island rectangle update run whether or not the code
                // above threw.
                base.DrawItems(graphics, txSize, txPt);

                // Island rectangles are recomputed after every draw, from the vertex data as it
                // stands once drawing is done.
                foreach (UVIsland island in uvIslands)
                {
                    island.ComputeRectangle();
                }
            }
            protected override bool HasPeltUnfoldGroups
            {
                // True when there is at least one unfold group; SetIslandRenderVisibleStates uses
                // it to decide whether only group islands are shown.
                get { return operation.peltUnfoldGroups != null && operation.peltUnfoldGroups.Count > 0; }
            }
            protected override void RenderItems(Size txSize, Point txPt)
            {
                // The rendered view never exports and never uses random line colours.
                this.RenderItemsCore(txSize, txPt, false, false);
            }

            /// <summary>
            /// Fills the polygons of each visible island in islands_Render through Direct2D;
            /// isForBackGround fills every visible polygon with the island brush, otherwise only
            /// selected polygons get polyBrush.
            /// </summary>
            private void RenderPolygons(bool isForBackGround)
            {
                // Nothing is drawn unless polygon colouring is enabled or this is the background
                // pass, and polys_Render is not empty.
                if ((this.showPolygonSelectionColor || isForBackGround) && this.polys_Render.Count > 0)
                {
                    foreach (UVIsland island in islands_Render)
                    {
                        if (island.renderVisible)
                        {
                            // With showFlippedIslands, flipped islands are red and others blue;
                            // the brush colour is set per island before its polygons are filled.
                            if (showFlippedIslands)
                            {
                                Color col = island.flipped ? Color.Red : Color.Blue;
                                islandBrush.Color = new SlimDX.Color4(Color.FromArgb(polyColorOpacity, col));
                            }
                            else
                            {
                                float brightness = bgColor.GetBrightness();
                                // The island colour is the background shifted 0.3 in brightness
                                // away from its own: a background brightness of 0.2 gives 0.5, and
                                // 0.8 also gives 0.5.
                                var col = brightness < 0.5f ? My3DUtil.GetLinearColorByBrightness(bgColor, brightness + 0.3f) : My3DUtil.GetLinearColorByBrightness(bgColor, brightness - 0.3f);
                                islandBrush.Color = new SlimDX.Color4(Color.FromArgb(polyColorOpacity, col));
                            }


                            foreach (UVPoly poly in island.uvPolys)
                            {
                                if (!poly.poly.hidden)
                                {
                                    // A polygon is filled on the background pass, when its mesh
                                    // polygon is selected, or when the UV polygon itself is
                                    // selected in polygon mode.
                                    if (isForBackGround || poly.poly.selected || (poly.selected && this.objectMode == UVUnwrapForm.ObjectMode.polygon))
                                    {
                                        if ((poly.pts == null) || (poly.pts.Length != poly.uvVertices.Count))
                                        {
                                            poly.pts = new Point[poly.uvVertices.Count];
                                        }
                                        // Pixel bounds of the polygon are gathered while copying
                                        // points, for the size test against geometrySizeThreshold
                                        // below.
                                        float minVX = float.MaxValue;
                                        float maxVX = float.MinValue;
                                        float minVY = float.MaxValue;
                                        float maxVY = float.MinValue;
                                        for (int i = 0; i < poly.pts.Length; i++)
                                        {
                                            poly.pts[i] = ((UVVertex)poly.uvVertices[i]).pos;
                                            if (minVX > poly.pts[i].X)
                                            {
                                                minVX = poly.pts[i].X;
                                            }
                                            if (maxVX < poly.pts[i].X)
                                            {
                                                maxVX = poly.pts[i].X;
                                            }

                                            if (minVY > poly.pts[i].Y)
                                            {
                                                minVY = poly.pts[i].Y;
                                            }
                                            if (maxVY < poly.pts[i].Y)
                                            {
                                                maxVY = poly.pts[i].Y;
                                            }
                                        }

                                        try
                                        {
                                            // Geometry is built only when both extents are below
                                            // 1e8 pixels, so oversized polygons, such as ones with
                                            // a far-off vertex, are skipped.
                                            if (maxVX - minVX < geometrySizeThreshold && maxVY - minVY < geometrySizeThreshold)
                                            {
                                                using (var geom = new SlimDX.Direct2D.PathGeometry(factory))
                                                {
                                                    using (var sink = geom.Open())
                                                    {
                                                        // An empty point array passes the size test because
                                                        // the min and max stay at their start values, and
                                                        // the exception from pts[0] is caught and ignored;
                                                        // any other failure for one polygon is ignored the
                                                        // same way, and the loop goes on.
                                                        sink.BeginFigure(poly.pts[0], SlimDX.Direct2D.FigureBegin.Filled);
                                                        for (int i = 1; i < poly.pts.Length; i++)
                                                        {
                                                            sink.AddLine(poly.pts[i]);
                                                        }
                                                        sink.EndFigure(SlimDX.Direct2D.FigureEnd.Closed);
                                                        sink.Close();
                                                    }
                                                    // The background pass uses the island brush coloured
                                                    // above, while selection highlighting uses
                                                    // polyBrush.
                                                    bitmapTarget.FillGeometry(geom, isForBackGround ? islandBrush : polyBrush);
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }


                                    }
                                }
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Draws island outlines, plain edges, seam edges and selected edges through Direct2D,
            /// in that order, for each island marked renderVisible.
            /// </summary>
            private void RenderEdges()
            {
                float lw1 = UVUnwrapForm.GetLineWidthF(1);
                float lw2 = UVUnwrapForm.GetLineWidthF(2);

                for (int i = 0; i < islands_Render.Count; i++)
                {
                    UVIsland uvIsland = (UVIsland)islands_Render[i];
                    if (uvIsland.renderVisible)
                    {
                        // generalFlag on an edge means it is drawn with the plain or seam brush;
                        // every edge starts set.
                        foreach (UVEdge edge in uvIsland.uvEdges)
                        {
                            edge.generalFlag = true;
                        }
                        foreach (UVEdge edge in uvIsland.uvEdges)
                        {
                            if (edge.isPolygonEdge)
                            {
                                // In edge or polygon mode, selected polygon edges lose the flag so
                                // they are left to the selected-edge pass at the end.
                                if (objectMode == UVUnwrapForm.ObjectMode.edge || objectMode == UVUnwrapForm.ObjectMode.polygon)
                                {
                                    if (edge.selected)
                                    {
                                        edge.generalFlag = false;
                                    }
                                }
                            }
                        }



                        // A polygon is outlined whole with edgeBrush if at least one of its outer
                        // edges still has the flag, so an outline may also cover a selected edge
                        // that the final pass paints over.
                        foreach (UVPoly poly in uvIsland.edgeRenderInfo.polys)
                        {
                            bool flag = false;
                            foreach (UVEdge edge in poly.outerEdges)
                            {
                                if (edge.generalFlag)
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            if (flag)
                            {
                                if ((poly.pts == null) || (poly.pts.Length != poly.uvVertices.Count))
                                {
                                    poly.pts = new Point[poly.uvVertices.Count];
                                }

                                float minVX = float.MaxValue;
                                float maxVX = float.MinValue;
                                float minVY = float.MaxValue;
                                float maxVY = float.MinValue;

                                // Points are copied from the vertices and bounded the same way as
                                // in RenderPolygons before the outline is built.
                                for (int j = 0; j < poly.pts.Length; j++)
                                {
                                    poly.pts[j] = ((UVVertex)poly.uvVertices[j]).pos;
                                    if (minVX > poly.pts[j].X)
                                    {
                                        minVX = poly.pts[j].X;
                                    }
                                    if (maxVX < poly.pts[j].X)
                                    {
                                        maxVX = poly.pts[j].X;
                                    }

                                    if (minVY > poly.pts[j].Y)
                                    {
                                        minVY = poly.pts[j].Y;
                                    }
                                    if (maxVY < poly.pts[j].Y)
                                    {
                                        maxVY = poly.pts[j].Y;
                                    }
                                }

                                try
                                {
                                    // The same extent test as in RenderPolygons, so oversized
                                    // polygons get no outline.
                                    if (maxVX - minVX < geometrySizeThreshold && maxVY - minVY < geometrySizeThreshold)
                                    {
                                        using (var geom = new SlimDX.Direct2D.PathGeometry(factory))
                                        {
                                            using (var sink = geom.Open())
                                            {
                                                sink.BeginFigure(poly.pts[0], SlimDX.Direct2D.FigureBegin.Filled);
                                                for (int j = 1; j < poly.pts.Length; j++)
                                                {
                                                    sink.AddLine(poly.pts[j]);
                                                }
                                                sink.EndFigure(SlimDX.Direct2D.FigureEnd.Closed);
                                                sink.Close();
                                            }
                                            bitmapTarget.DrawGeometry(geom, edgeBrush, lw1, strokeStyle_Solid);

                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }

                            }
                        }

                        // Flagged plain edges from edgeRenderInfo.edges are drawn with edgeBrush.
                        foreach (UVEdge edge in uvIsland.edgeRenderInfo.edges)
                        {
                            if (edge.generalFlag)
                            {
                                UVVertex a = edge.vertA;
                                UVVertex b = edge.vertB;
                                bitmapTarget.DrawLine(edgeBrush, a.pos.X, a.pos.Y, b.pos.X, b.pos.Y, lw1, strokeStyle_Solid);
                            }
                        }
                        // Flagged seam edges are drawn after plain edges, so seamBrush sits on top
                        // where they overlap.
                        foreach (UVEdge edge in uvIsland.edgeRenderInfo.edges_Seam)
                        {
                            if (edge.generalFlag)
                            {
                                UVVertex a = edge.vertA;
                                UVVertex b = edge.vertB;
                                bitmapTarget.DrawLine(seamBrush, a.pos.X, a.pos.Y, b.pos.X, b.pos.Y, lw1, strokeStyle_Solid);
                            }
                        }

                        // Selected polygon edges are drawn last so they stay visible; this pass
                        // checks the cbxEdge and cbxPolygon check boxes rather than objectMode.
                        foreach (UVEdge edge in uvIsland.uvEdges)
                        {
                            if (edge.isPolygonEdge)
                            {
                                UVVertex a = edge.vertA;
                                UVVertex b = edge.vertB;
                                if (edge.selected)
                                {
                                    if (this.cbxEdge.Checked || this.cbxPolygon.Checked)
                                    {
                                        bitmapTarget.DrawLine(edgeSelectedBrush, a.pos.X, a.pos.Y, b.pos.X, b.pos.Y, lw1, strokeStyle_Solid);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// With unfold groups, only islands referenced by a group are visible; without groups
            /// every island is visible.
            /// </summary>
            private void SetIslandRenderVisibleStates()
            {
                // Every island is hidden first so an island dropped from all groups does not stay
                // visible from an earlier call.
                if (HasPeltUnfoldGroups)
                {
                    foreach (UVIsland island in this.uvIslands)
                    {
                        island.renderVisible = false;
                    }

                    foreach (UnfoldGroup group in operation.peltUnfoldGroups)
                    {
                        // Groups without an island are skipped, and an island named by several
                        // groups is simply set visible more than once.
                        if (group.island != null)
                        {
                            group.island.renderVisible = true;
                        }
                    }
                }
                else
                {

                    foreach (UVIsland island in this.uvIslands)
                    {
                        island.renderVisible = true;
                    }
                }
            }

            #endregion
        }
    }
}
