/*
 * Turns a click point or a drag rectangle in the UV unwrap view into a change of the UV vertex
 * selection. SelectVertex_Core does the work in steps. It can first stretch the rectangle out
 * along chosen axes. It then picks candidate vertices for the current object mode: directly in
 * vertex mode, through SelectVertexByPolyEdges in other modes such as edge, and through
 * SelectVertexByPolygons in polygon and island modes. In island mode it widens the pick to whole
 * islands, then applies the replace, include, exclude or toggle operator against
 * selectedUVVerticesInternal. After a change it rebuilds the edge and polygon flags for the mode,
 * copies the selection into each component's rendering info and confirms the undo key. Many steps
 * borrow the shared generalFlag fields on vertices, polys, edges and islands as scratch marks, so
 * each pass sets or clears them before reading them.
 */
namespace LanlaNor.AnimationDesign
{
    using SlimDX;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class UVUnwrapOp
    {
        private partial class UVUnwrapFormDerived : UVUnwrapForm
        {
            /// <summary>
            /// Returns the selectable UV vertices of the polygons hit by rect, each vertex once. In
            /// polygon mode it also hands back the hit polygons through includedPolys; in other
            /// modes, or when no island is hit, includedPolys stays null. A rect with zero width
            /// and height counts as a click at its location. Faces (triangles) are tested, but the
            /// hit is recorded on their owning uvPoly, and the flagged polys are turned into a
            /// vertex list at the end. The method reads objectMode, mouseX and mouseDownX, and
            /// updates the double-click tracking fields when a single polygon is clicked.
            /// </summary>
            private ArrayList SelectVertexByPolygons(Rectangle rect, out ArrayList includedPolys)
            {
                bool isClick;
                includedPolys = null;
                // Only a rect that is zero in both width and height is a click; a drag that is
                // zero in one dimension only is still treated as a drag.
                if (rect.Width != 0 || rect.Height != 0)
                {
                    isClick = false;
                }
                else
                {
                    isClick = true;
                }
                // hitIslands and islandContained are parallel lists: entry i of islandContained
                // tells whether hitIslands[i] lies wholly inside rect.
                ArrayList hitIslands = new ArrayList();
                ArrayList islandContained = new ArrayList();
                foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
                {
                    Rectangle islandRect = island.rect;
                    // Islands whose bounding rectangle misses rect are skipped, so only the polys
                    // of hit islands get their scratch flag reset.
                    if (!islandRect.IntersectsWith(rect))
                    {
                        continue;
                    }
                    hitIslands.Add(island);
                    // True when the island's rectangle lies entirely inside rect; this later makes
                    // every face of that island a hit during a drag.
                    islandContained.Add(rect.Contains(islandRect));
                    foreach (UVUnwrapOp.UVFace face in island.uvFaces)
                    {
                        // Several faces can share one uvPoly, so hits are marked on the poly's
                        // flag rather than collected in a list; this avoids duplicates and needs
                        // the flag cleared first.
                        face.uvPoly.generalFlag = false;
                    }
                }
                // Corners of rect as floats, in screen coordinates: [0,0] top-left, [0,1]
                // top-right, [1,0] bottom-left, [1,1] bottom-right. The border tests below use the
                // top (00–01), left (00–10), right (01–11) and bottom (10–11) edges.
                Vector2[,] corners = new Vector2[2, 2];
                corners[0, 0] = new Vector2((float)rect.Location.X, (float)rect.Location.Y);
                corners[0, 1] = new Vector2((float)(rect.Location.X + rect.Width), (float)rect.Location.Y);
                corners[1, 0] = new Vector2((float)rect.Location.X, (float)(rect.Location.Y + rect.Height));
                corners[1, 1] = new Vector2((float)(rect.Location.X + rect.Width), (float)(rect.Location.Y + rect.Height));
                ArrayList selectedIslands = new ArrayList();
                for (int i = 0; i < hitIslands.Count; i++)
                {
                    UVUnwrapOp.UVIsland currentIsland = (UVUnwrapOp.UVIsland)hitIslands[i];
                    // When wholeIsland is true, every selectable face of this island counts as hit
                    // during a drag, with no further geometry tests.
                    bool wholeIsland = (bool)islandContained[i];
                    bool anyHit = false;
                    foreach (UVUnwrapOp.UVFace face in currentIsland.uvFaces)
                    {
                        // A face with any unselectable corner is ignored for clicks and drags
                        // alike.
                        if (!face.vertices[0].selectable || !face.vertices[1].selectable || !face.vertices[2].selectable)
                        {
                            continue;
                        }
                        // For a click, the first face whose triangle contains the point, within
                        // My3DUtil.generalSnapRange, wins. The break ends the face loop, so at
                        // most one face of the island is flagged.
                        if (isClick)
                        {
                            // With zero width and height, rect's location is the click point.
                            Vector2 clickPoint = new Vector2((float)rect.X, (float)rect.Y);
                            Point point0 = face.vertices[0].pos;
                            Vector2 corner0 = new Vector2((float)point0.X, (float)point0.Y);
                            Point point1 = face.vertices[1].pos;
                            Vector2 corner1 = new Vector2((float)point1.X, (float)point1.Y);
                            Point point2 = face.vertices[2].pos;
                            if (!My3DUtil.IsTriangleContainsPoint(clickPoint, corner0, corner1, new Vector2((float)point2.X, (float)point2.Y), My3DUtil.generalSnapRange))
                            {
                                continue;
                            }
                            face.uvPoly.generalFlag = true;
                            anyHit = true;
                            break;
                        }
                        // Integer bounding box of the triangle. For example, corners (10,5),
                        // (30,25) and (20,40) give faceRect (10,5,20,35).
                        int minX = Math.Min(face.vertices[0].pos.X, Math.Min(face.vertices[1].pos.X, face.vertices[2].pos.X));
                        int maxX = Math.Max(face.vertices[0].pos.X, Math.Max(face.vertices[1].pos.X, face.vertices[2].pos.X));
                        int minY = Math.Min(face.vertices[0].pos.Y, Math.Min(face.vertices[1].pos.Y, face.vertices[2].pos.Y));
                        int maxY = Math.Max(face.vertices[0].pos.Y, Math.Max(face.vertices[1].pos.Y, face.vertices[2].pos.Y));
                        Rectangle faceRect = new Rectangle(minX, minY, maxX - minX, maxY - minY);
                        // Faces whose box misses rect are skipped, unless the whole island is
                        // inside rect.
                        if (!(wholeIsland | faceRect.IntersectsWith(rect)))
                        {
                            continue;
                        }
                        bool hit = false;
                        // Drag hit rules, in order: a whole island is a hit; in polygon mode, a
                        // face box fully inside rect is a hit; in island mode, a face box inside
                        // rect is a hit only when dragging right to left (mouseX < mouseDownX);
                        // otherwise, only on a right-to-left drag, a face is a hit when any
                        // triangle edge crosses a border of rect. A left-to-right drag therefore
                        // takes only enclosed faces, and in island mode only islands lying wholly
                        // inside. A triangle that wholly encloses rect crosses no border and is
                        // not hit.
                        if (wholeIsland)
                        {
                            hit = true;
                        }
                        else if (this.objectMode == UVUnwrapForm.ObjectMode.polygon && rect.Contains(faceRect))
                        {
                            hit = true;
                        }
                        else if (this.objectMode == UVUnwrapForm.ObjectMode.island && rect.Contains(faceRect) && this.mouseX < this.mouseDownX)
                        {
                            hit = true;
                        }
                        else if (this.mouseX < this.mouseDownX)
                        {
                            // Each edge j → (j+1)%3 is tested against the four borders of rect,
                            // and the first crossing ends the test. TwoLinesIntersect reports
                            // parallel segments as not crossing, so a triangle edge lying along a
                            // border does not count.
                            for (int j = 0; j < 3; j++)
                            {
                                Vector2 edgeStart = new Vector2((float)face.vertices[j].pos.X, (float)face.vertices[j].pos.Y);
                                Vector2 edgeEnd = new Vector2((float)face.vertices[(j + 1) % 3].pos.X, (float)face.vertices[(j + 1) % 3].pos.Y);
                                if (this.TwoLinesIntersect(edgeStart, edgeEnd, corners[0, 0], corners[0, 1]))
                                {
                                    hit = true;
                                    break;
                                }
                                else if (this.TwoLinesIntersect(edgeStart, edgeEnd, corners[0, 0], corners[1, 0]))
                                {
                                    hit = true;
                                    break;
                                }
                                else if (!this.TwoLinesIntersect(edgeStart, edgeEnd, corners[0, 1], corners[1, 1]))
                                {
                                    if (!this.TwoLinesIntersect(edgeStart, edgeEnd, corners[1, 0], corners[1, 1]))
                                    {
                                        continue;
                                    }
                                    hit = true;
                                    break;
                                }
                                else
                                {
                                    hit = true;
                                    break;
                                }
                            }
                        }
                        // Faces that fail every rule are left unflagged and do not make their
                        // island count as hit.
                        if (!hit)
                        {
                            continue;
                        }
                        face.uvPoly.generalFlag = true;
                        anyHit = true;
                        // In island mode one hit face is enough to select the island, so the face
                        // loop stops. In other modes every hit face is flagged.
                        if (this.objectMode != UVUnwrapForm.ObjectMode.island)
                        {
                            continue;
                        }
                        break;
                    }
                    // An island joins selectedIslands only if at least one of its faces was
                    // flagged.
                    if (anyHit)
                    {
                        selectedIslands.Add(currentIsland);
                    }
                    // A click stops at the first island, in uvIslands order, that has a hit face,
                    // so overlapping islands yield a single pick.
                    if (isClick && anyHit)
                    {
                        break;
                    }
                }
                // When nothing was hit, the method returns an empty list and leaves includedPolys
                // null.
                if (selectedIslands.Count <= 0)
                {
                    return new ArrayList();
                }
                // Collects each flagged poly once and clears its flag as it goes. A poly with
                // several hit faces is therefore added once, and no flag is left set for the next
                // call.
                ArrayList polys = new ArrayList();
                foreach (object islandObj in selectedIslands)
                {
                    foreach (UVUnwrapOp.UVFace face in ((UVUnwrapOp.UVIsland)islandObj).uvFaces)
                    {
                        if (!face.uvPoly.generalFlag)
                        {
                            continue;
                        }
                        polys.Add(face.uvPoly);
                        face.uvPoly.generalFlag = false;
                    }
                }
                // By operator precedence this reads (polygon mode & isClick) && exactly one poly.
                // A second click on the same polygon as the previous single-polygon click, within
                // doubleClickTime, sets lmbDoubleClicked. When a second-previous polygon is known,
                // it also appends the polys returned by GetGuadLoop(clicked,
                // prevSelectedPolygon2).
                if (this.objectMode == UVUnwrapForm.ObjectMode.polygon & isClick && polys.Count == 1)
                {
                    UVUnwrapOp.UVPoly clickedPoly = (UVUnwrapOp.UVPoly)polys[0];
                    // edgeDetectFreezePt records the screen cursor position at the moment of the
                    // single-polygon click.
                    this.edgeDetectFreezePt = new ReferencePoint(System.Windows.Forms.Cursor.Position);
                    if (clickedPoly == this.prevSelectedPolygon)
                    {
                        // The previous click time comes from refMouseEventTime when that is set,
                        // otherwise from PrevSelectedPolygonTime. The elapsed time on the DirectX
                        // absolute timer must be below doubleClickTime.
                        float prevTime = (this.refMouseEventTime != null ? this.refMouseEventTime.f : this.PrevSelectedPolygonTime);
                        if (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - prevTime < this.doubleClickTime)
                        {
                            this.lmbDoubleClicked = true;
                            if (this.prevSelectedPolygon2 != null)
                            {
                                // Loop polys are appended after the clicked poly; their vertices
                                // are merged below by the same de-duplication.
                                foreach (UVUnwrapOp.UVPoly loopPoly in UVUnwrapOp.UVPoly.GetGuadLoop(clickedPoly, this.prevSelectedPolygon2))
                                {
                                    polys.Add(loopPoly);
                                }
                            }
                        }
                    }
                    // prevSelectedPolygon is updated on every single-polygon click, double or not,
                    // so a third quick click compares against this one.
                    this.prevSelectedPolygon = clickedPoly;
                }
                // Marks every vertex of the chosen polys, loop polys included. The collection loop
                // below takes each marked vertex once and clears its mark, so a vertex shared by
                // adjacent polys appears only once.
                foreach (object polyObj in polys)
                {
                    foreach (object vertexObj in ((UVUnwrapOp.UVPoly)polyObj).uvVertices)
                    {
                        ((UVUnwrapOp.UVVertex)vertexObj).generalFlag = true;
                    }
                }
                // includedPolys is set only in polygon mode; island-mode callers get null and work
                // from the vertices alone.
                if (this.objectMode == UVUnwrapForm.ObjectMode.polygon)
                {
                    includedPolys = polys;
                }
                ArrayList vertices = new ArrayList();
                foreach (object polyObj in polys)
                {
                    foreach (UVUnwrapOp.UVVertex vertex in ((UVUnwrapOp.UVPoly)polyObj).uvVertices)
                    {
                        // Unselectable vertices are left out even though their polys were hit.
                        if (!vertex.generalFlag || !vertex.selectable)
                        {
                            continue;
                        }
                        vertices.Add(vertex);
                        vertex.generalFlag = false;
                    }
                }
                return vertices;
            }

            /// <summary>
            /// Tests whether two segments intersect, using their parametric form. With dirA and
            /// dirB as the two direction vectors and × as the 2D cross product, t = ((pt2A − pt1A)
            /// × dirB) / (dirA × dirB) is the position along the first segment, and u is the
            /// matching position along the second. Both must lie in [0,1], ends included. Example:
            /// (0,0)–(2,2) against (0,2)–(2,0) gives dirA × dirB = −8, t = −4 / −8 = 0.5 and u =
            /// 0.5, a crossing at (1,1).
            /// </summary>
            private bool TwoLinesIntersect(Vector2 pt1A, Vector2 pt1B, Vector2 pt2A, Vector2 pt2B)
            {
                Vector2 dirA = pt1B - pt1A;
                Vector2 dirB = pt2B - pt2A;
                float t = ((((pt2A.X * dirB.Y) - (pt2A.Y * dirB.X)) - (pt1A.X * dirB.Y)) + (pt1A.Y * dirB.X)) / ((dirA.X * dirB.Y) - (dirA.Y * dirB.X));
                float u = ((((pt1A.X * dirA.Y) - (pt1A.Y * dirA.X)) - (pt2A.X * dirA.Y)) + (pt2A.Y * dirA.X)) / ((dirB.X * dirA.Y) - (dirB.Y * dirA.X));
                // Parallel or collinear segments make the cross product zero, which yields
                // infinity or NaN. These cases report no intersection, even when collinear
                // segments overlap.
                if (float.IsInfinity(t) || float.IsNaN(t) || float.IsInfinity(u) || float.IsNaN(u))
                {
                    return false;
                }
                else
                {
                    return t >= 0f && t <= 1f && u >= 0f && u <= 1f;
                }
            }

            /// <summary>
            /// Runs the selection core, then refreshes the base form's selection-count message
            /// whatever the result. Returns true only when the selection changed.
            /// </summary>
            protected override bool SelectVertex(System.Drawing.Rectangle rect, bool createMoveKey, bool nX, bool pX, bool nY, bool pY)
            {
                bool result = this.SelectVertex_Core(rect, createMoveKey, nX, pX, nY, pY);
                base.UpdateVertexSelectionNumberMessage();
                return result;
            }

            /// <summary>
            /// Applies one click or drag rect to the UV vertex selection. nX, pX, nY and pY stretch
            /// rect out along negative X, positive X, negative Y and positive Y. createMoveKey
            /// chooses between a temporary selection key and a temporary UV move key in the undo
            /// manager. Returns true when the selection changed, and false when nothing changed or
            /// there is no content.
            /// </summary>
            private bool SelectVertex_Core(System.Drawing.Rectangle rect, bool createMoveKey, bool nX, bool pX, bool nY, bool pY)
            {
                // When overlapping-vertex display is on, the overlapping set is recomputed at the
                // start of every selection.
                if (this.canShowOverlappingvertices)
                {
                    this.overlappingVerts.Clear();
                    this.overlappingVerts = this.DetectOverlappingVertices();
                }
                // Each flag pushes one side of rect out to ±214748364 while the opposite corner is
                // kept. Example: rect (10,20,30,40) with nX gives X = −214748364 with the right
                // edge still at 40, so Width = 214748404. With both X sides stretched the width is
                // 429496728, which still fits in an int.
                if (nX || pX || nY || pY)
                {
                    System.Drawing.Point location = rect.Location;
                    System.Drawing.Point point = new System.Drawing.Point(location.X + rect.Size.Width, location.Y + rect.Size.Height);
                    if (nX)
                    {
                        location.X = -214748364;
                    }
                    if (nY)
                    {
                        location.Y = -214748364;
                    }
                    if (pX)
                    {
                        point.X = 214748364;
                    }
                    if (pY)
                    {
                        point.Y = 214748364;
                    }
                    rect.Location = location;
                    // Width and Height are recomputed from the saved far corner, so any side
                    // without a flag keeps its original position.
                    rect.Width = point.X - location.X;
                    rect.Height = point.Y - location.Y;
                }
                if (this.HasContents)
                {
                    ArrayList picked;
                    // pickedEdges and pickedPolys start as empty lists rather than null. In modes
                    // that pick no edges or polys, the replace operator therefore still clears
                    // every edge and poly selected flag.
                    ArrayList pickedEdges = new ArrayList();
                    ArrayList pickedPolys = new ArrayList();
                    if (this.objectMode != UVUnwrapForm.ObjectMode.vertex)
                    {
                        // Modes other than vertex, polygon and island, such as edge, pick through
                        // SelectVertexByPolyEdges.
                        if (this.objectMode != UVUnwrapForm.ObjectMode.polygon && this.objectMode != UVUnwrapForm.ObjectMode.island)
                        {
                            picked = this.SelectVertexByPolyEdges(rect, out pickedEdges);
                            // Refinement when edges were picked. Edge generalFlag marks the edges
                            // not picked this time, and a picked vertex is dropped if any such
                            // edge of it is currently selected. Example: vertex V on picked edge
                            // E1 and on selected, unpicked edge E2 is removed from picked. The
                            // vertex operators below then leave V alone, while the edge operators
                            // still act on E1.
                            if (pickedEdges != null && pickedEdges.Count > 0 && picked != null && picked.Count > 0)
                            {
                                foreach (UVUnwrapOp.UVEdge edge in this.uvPolyEdges)
                                {
                                    edge.generalFlag = true;
                                }
                                foreach (UVUnwrapOp.UVEdge edge in pickedEdges)
                                {
                                    edge.generalFlag = false;
                                }
                                // From here, vertex generalFlag marks picked vertices that are
                                // still to be kept.
                                foreach (UVUnwrapOp.UVVertex vertex in picked)
                                {
                                    vertex.generalFlag = true;
                                }
                                foreach (UVUnwrapOp.UVVertex vertex in picked)
                                {
                                    foreach (UVUnwrapOp.UVEdge edge in vertex.uvEdges)
                                    {
                                        if (!edge.generalFlag || !edge.selected)
                                        {
                                            continue;
                                        }
                                        vertex.generalFlag = false;
                                        break;
                                    }
                                }
                                ArrayList remaining = new ArrayList();
                                foreach (UVUnwrapOp.UVVertex vertex in picked)
                                {
                                    if (!vertex.generalFlag)
                                    {
                                        continue;
                                    }
                                    remaining.Add(vertex);
                                }
                                picked = remaining;
                            }
                        }
                        else
                        {
                            // Polygon and island modes. pickedPolys becomes null in island mode or
                            // when nothing is hit, and the operators below then skip the poly
                            // flags.
                            picked = this.SelectVertexByPolygons(rect, out pickedPolys);
                        }
                    }
                    else
                    {
                        picked = new ArrayList();
                        // Vertex-mode click. Candidates are selectable vertices whose bigRect
                        // contains the point, taken only from islands whose rectangle contains it.
                        if (rect.Width == 0 && rect.Height == 0)
                        {
                            ArrayList candidates = new ArrayList();
                            foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
                            {
                                if (!island.rect.Contains(rect.Location))
                                {
                                    continue;
                                }
                                foreach (UVUnwrapOp.UVVertex vertex in island.uvVertices)
                                {
                                    if (!vertex.selectable || !vertex.bigRect.Contains(rect.Location))
                                    {
                                        continue;
                                    }
                                    candidates.Add(vertex);
                                }
                            }
                            if (candidates.Count != 0)
                            {
                                // With several candidates, they are sorted by a UVVertexSortClass
                                // built from the click point, and the first one is used.
                                if (candidates.Count > 1)
                                {
                                    candidates.Sort(new UVUnwrapOp.UVVertexSortClass(rect.Location));
                                }
                                // The cursor position is frozen for edge detection whenever a
                                // vertex is clicked.
                                this.edgeDetectFreezePt = new ReferencePoint(System.Windows.Forms.Cursor.Position);
                                UVUnwrapOp.UVVertex nearest = (UVUnwrapOp.UVVertex)candidates[0];
                                // A second click on the same vertex within doubleClickTime (timed
                                // as for polygons) sets lmbDoubleClicked. When a second-previous
                                // vertex is known and GetLoopVerts returns a list, it adds the
                                // loop from GetLoopVerts(nearest, prevSelectedVertex2).
                                if (nearest == this.prevSelectedVertex)
                                {
                                    float prevTime = (this.refMouseEventTime != null ? this.refMouseEventTime.f : this.PrevSelectedVertexTime);
                                    if (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - prevTime < this.doubleClickTime)
                                    {
                                        this.lmbDoubleClicked = true;
                                        if (this.prevSelectedVertex2 != null)
                                        {
                                            ArrayList loopVerts = UVUnwrapOp.UVVertex.GetLoopVerts(nearest, this.prevSelectedVertex2);
                                            if (loopVerts != null)
                                            {
                                                foreach (UVUnwrapOp.UVVertex loopVert in loopVerts)
                                                {
                                                    picked.Add(loopVert);
                                                }
                                            }
                                        }
                                    }
                                }
                                // The clicked vertex is added unless the loop already contains it.
                                if (!picked.Contains(nearest))
                                {
                                    picked.Add(nearest);
                                }
                                // prevSelectedVertex always becomes the clicked vertex, so the
                                // next click on it within doubleClickTime counts as a double
                                // click.
                                this.prevSelectedVertex = nearest;
                            }
                            else
                            {
                                // A click on empty space forgets the second-previous and the
                                // internal previous vertex, so no loop can be built from them
                                // afterwards.
                                this.prevSelectedVertex2 = null;
                                this.prevSelectedVertexInternal = null;
                            }
                        }
                        else
                        {
                            // Vertex-mode drag. Every selectable vertex of an island wholly inside
                            // rect is taken; for other hit islands, only vertices whose pos lies
                            // inside rect.
                            foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
                            {
                                Rectangle islandRect = island.rect;
                                bool contained = rect.Contains(islandRect);
                                if (!islandRect.IntersectsWith(rect))
                                {
                                    continue;
                                }
                                foreach (UVUnwrapOp.UVVertex vertex in island.uvVertices)
                                {
                                    if (!vertex.selectable || !contained && !rect.Contains(vertex.pos))
                                    {
                                        continue;
                                    }
                                    picked.Add(vertex);
                                    if (this.objectMode != UVUnwrapForm.ObjectMode.island)
                                    {
                                        continue;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    // Island mode widens the pick to whole islands. Each island owning a picked
                    // vertex is flagged once, then picked is rebuilt from every selectable vertex
                    // of the flagged islands, in uvIslands order.
                    if (picked.Count > 0 && this.objectMode == UVUnwrapForm.ObjectMode.island)
                    {
                        foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
                        {
                            // Island flags are reset first so that marks from earlier passes are
                            // not carried over.
                            island.generalFlag = false;
                        }
                        foreach (UVUnwrapOp.UVVertex vertex in picked)
                        {
                            vertex.uvIsland.generalFlag = true;
                        }
                        ArrayList flaggedIslands = new ArrayList();
                        foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
                        {
                            if (!island.generalFlag)
                            {
                                continue;
                            }
                            flaggedIslands.Add(island);
                        }
                        // picked is cleared in place and refilled, skipping unselectable vertices
                        // of the flagged islands.
                        picked.Clear();
                        foreach (UVUnwrapOp.UVIsland island in flaggedIslands)
                        {
                            foreach (UVUnwrapOp.UVVertex vertex in island.uvVertices)
                            {
                                if (!vertex.selectable)
                                {
                                    continue;
                                }
                                picked.Add(vertex);
                            }
                        }
                    }
                    // Without createMoveKey a temporary selection key is opened. With it, a
                    // temporary UV move key is created over the mesh vertices that may move.
                    if (!createMoveKey)
                    {
                        this.CreateTemporaryVertexSelectionKey();
                    }
                    else
                    {
                        ArrayList moveVertices = new ArrayList();
                        // Under autoSoftSelection, the mesh vertex of every unlocked, selectable
                        // UV vertex is included.
                        if (this.autoSoftSelection)
                        {
                            foreach (UVUnwrapOp.UVVertex vertex in this.uvVerticesInternal)
                            {
                                if (vertex.locked || !vertex.selectable)
                                {
                                    continue;
                                }
                                moveVertices.Add(vertex.vertex);
                            }
                        }
                        else
                        {
                            // Otherwise the picked vertices come first, then the currently
                            // selected ones not among them. generalFlag on the mesh Vertex marks
                            // the selected ones, and clearing it for picked ones stops them being
                            // added twice. Example: selected {A,B} and picked {B,C} give B, C,
                            // then A.
                            foreach (UVUnwrapOp.UVVertex vertex in picked)
                            {
                                moveVertices.Add(vertex.vertex);
                            }
                            foreach (object selectedObj in this.selectedUVVerticesInternal)
                            {
                                ((UVUnwrapOp.UVVertex)selectedObj).vertex.generalFlag = true;
                            }
                            foreach (object vertexObj in moveVertices)
                            {
                                ((Vertex)vertexObj).generalFlag = false;
                            }
                            foreach (UVUnwrapOp.UVVertex vertex in this.selectedUVVerticesInternal)
                            {
                                if (!vertex.vertex.generalFlag)
                                {
                                    continue;
                                }
                                moveVertices.Add(vertex.vertex);
                            }
                        }
                        // The key receives moveKeyString, the current component and the collected
                        // mesh vertices.
                        this.operation.modelDesigner.undoRedoManager.CreateTemperaryVertexUVMoveKey(this.moveKeyString, this.ComponentCurrent, moveVertices);
                    }
                    bool changed = false;
                    // The second-previous poly, edge and vertex are saved before the operator
                    // runs. They are restored afterwards when the cursor is over an item of the
                    // current mode, overriding whatever the selection calls below set them to.
                    UVUnwrapOp.UVPoly prevPoly2 = this.prevSelectedPolygon2;
                    UVUnwrapOp.UVEdge prevEdge2 = this.prevSelectedEdge2;
                    UVUnwrapOp.UVVertex prevVertex2 = this.prevSelectedVertex2;
                    switch (this.selectionOperator)
                    {
                        case ModelDesigner.SelectionOperator.replace:
                            {
                                // Replace: changed is true when the counts differ. With equal
                                // counts, picked vertices are cleared and selected ones set, so
                                // any picked vertex still cleared is not in the selection.
                                // Example: selected {A,B} and picked {B,C} match in count, but C
                                // stays cleared, so changed is true and the selection becomes
                                // {B,C}.
                                changed = picked.Count != this.selectedUVVerticesInternal.Count;
                                if (!changed)
                                {
                                    foreach (UVUnwrapOp.UVVertex vertex in picked)
                                    {
                                        vertex.generalFlag = false;
                                    }
                                    foreach (UVUnwrapOp.UVVertex vertex in this.selectedUVVerticesInternal)
                                    {
                                        vertex.generalFlag = true;
                                    }
                                    foreach (UVUnwrapOp.UVVertex vertex in picked)
                                    {
                                        if (!vertex.generalFlag)
                                        {
                                            changed = true;
                                            break;
                                        }
                                    }
                                }
                                if (changed)
                                {
                                    // The selection is cleared and refilled only when it differs
                                    // from the pick; an identical pick calls neither method.
                                    this.ClearSelectedItems();
                                    base.AddSelectedItem(picked);
                                }
                                // Edge and poly selected flags are replaced by the picked ones
                                // even when the vertex selection did not change.
                                if (pickedEdges != null)
                                {
                                    foreach (UVUnwrapOp.UVEdge edge in this.uvPolyEdges)
                                    {
                                        edge.selected = false;
                                    }
                                    foreach (UVUnwrapOp.UVEdge edge in pickedEdges)
                                    {
                                        edge.selected = true;
                                    }
                                }
                                if (pickedPolys != null)
                                {
                                    foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
                                    {
                                        foreach (UVUnwrapOp.UVPoly poly in island.uvPolys)
                                        {
                                            poly.selected = false;
                                        }
                                    }
                                    foreach (UVUnwrapOp.UVPoly poly in pickedPolys)
                                    {
                                        poly.selected = true;
                                    }
                                }
                                break;
                            }
                        case ModelDesigner.SelectionOperator.include:
                            {
                                // Include: changed is true when at least one picked vertex is not
                                // yet selected.
                                foreach (UVUnwrapOp.UVVertex vertex in picked)
                                {
                                    vertex.generalFlag = false;
                                }
                                foreach (UVUnwrapOp.UVVertex vertex in this.selectedUVVerticesInternal)
                                {
                                    vertex.generalFlag = true;
                                }
                                foreach (UVUnwrapOp.UVVertex vertex in picked)
                                {
                                    if (!vertex.generalFlag)
                                    {
                                        changed = true;
                                        break;
                                    }
                                }
                                if (changed)
                                {
                                    ArrayList addedVertices = new ArrayList();
                                    foreach (UVUnwrapOp.UVVertex vertex in picked)
                                    {
                                        // Only vertices not already in selectedUVVerticesInternal
                                        // are passed on; Contains is a linear search per picked
                                        // vertex.
                                        if (this.selectedUVVerticesInternal.Contains(vertex))
                                        {
                                            continue;
                                        }
                                        addedVertices.Add(vertex);
                                    }
                                    base.AddSelectedItem(addedVertices);
                                }
                                // Picked edges and polys are marked selected whether or not the
                                // vertex selection changed.
                                if (pickedEdges != null)
                                {
                                    foreach (UVUnwrapOp.UVEdge edge in pickedEdges)
                                    {
                                        edge.selected = true;
                                    }
                                }
                                if (pickedPolys != null)
                                {
                                    foreach (UVUnwrapOp.UVPoly poly in pickedPolys)
                                    {
                                        poly.selected = true;
                                    }
                                }
                                break;
                            }
                        case ModelDesigner.SelectionOperator.exclude:
                            {
                                // Exclude and toggle do nothing while IsInTargetMoveMode is true,
                                // which leaves changed false.
                                if (!this.IsInTargetMoveMode)
                                {
                                    foreach (UVUnwrapOp.UVVertex vertex in picked)
                                    {
                                        vertex.generalFlag = false;
                                    }
                                    foreach (UVUnwrapOp.UVVertex vertex in this.selectedUVVerticesInternal)
                                    {
                                        vertex.generalFlag = true;
                                    }
                                    // A picked vertex that is still flagged here is currently
                                    // selected, so changed means at least one picked vertex will
                                    // be removed.
                                    foreach (UVUnwrapOp.UVVertex vertex in picked)
                                    {
                                        if (!vertex.generalFlag)
                                        {
                                            continue;
                                        }
                                        changed = true;
                                        break;
                                    }
                                    if (changed)
                                    {
                                        // RemoveSelectedItems receives the full picked list,
                                        // including vertices that were not selected.
                                        this.RemoveSelectedItems(picked);
                                    }
                                    if (pickedEdges != null)
                                    {
                                        foreach (UVUnwrapOp.UVEdge edge in pickedEdges)
                                        {
                                            edge.selected = false;
                                        }
                                    }
                                    if (pickedPolys != null)
                                    {
                                        foreach (UVUnwrapOp.UVPoly poly in pickedPolys)
                                        {
                                            poly.selected = false;
                                        }
                                    }
                                }
                                break;
                            }
                        case ModelDesigner.SelectionOperator.toggle:
                            {
                                if (!this.IsInTargetMoveMode)
                                {
                                    // Toggle builds the symmetric difference. generalFlag marks
                                    // currently selected vertices, generalFlag1 marks picked ones,
                                    // and a vertex is kept when exactly one flag is set. Example:
                                    // selected {A,B} and picked {B,C} give {A,C}.
                                    ArrayList toggled = new ArrayList();
                                    foreach (UVUnwrapOp.UVVertex vertex in this.uvVerticesInternal)
                                    {
                                        vertex.generalFlag = false;
                                        vertex.generalFlag1 = false;
                                    }
                                    foreach (UVUnwrapOp.UVVertex vertex in this.selectedUVVerticesInternal)
                                    {
                                        vertex.generalFlag = true;
                                    }
                                    foreach (UVUnwrapOp.UVVertex vertex in picked)
                                    {
                                        vertex.generalFlag1 = true;
                                    }
                                    foreach (UVUnwrapOp.UVVertex vertex in this.uvVerticesInternal)
                                    {
                                        if (vertex.generalFlag && !vertex.generalFlag1)
                                        {
                                            toggled.Add(vertex);
                                        }
                                        else if (!vertex.generalFlag && vertex.generalFlag1)
                                        {
                                            toggled.Add(vertex);
                                        }
                                    }
                                    // The selection is cleared and rebuilt from the toggled list,
                                    // and changed is always true for toggle.
                                    this.ClearSelectedItems(true);
                                    base.AddSelectedItem(toggled);
                                    changed = true;
                                    // Each picked edge and poly flips its own selected flag.
                                    if (pickedEdges != null)
                                    {
                                        foreach (UVUnwrapOp.UVEdge edge in pickedEdges)
                                        {
                                            edge.selected = !edge.selected;
                                        }
                                    }
                                    if (pickedPolys != null)
                                    {
                                        foreach (UVUnwrapOp.UVPoly poly in pickedPolys)
                                        {
                                            poly.selected = !poly.selected;
                                        }
                                    }
                                }
                                break;
                            }
                    }
                    // The saved values are restored only when the cursor hovers an item of the
                    // matching kind; otherwise the values set during the operator remain.
                    if (this.objectMode == UVUnwrapForm.ObjectMode.polygon && this.IsAnyPolygonUnderCursor())
                    {
                        this.prevSelectedPolygon2 = prevPoly2;
                    }
                    if (this.objectMode == UVUnwrapForm.ObjectMode.edge && this.IsAnyEdgeUnderCursor())
                    {
                        this.prevSelectedEdge2 = prevEdge2;
                    }
                    if (this.objectMode == UVUnwrapForm.ObjectMode.vertex && this.IsAnyVertexUnderCursor())
                    {
                        this.prevSelectedVertex2 = prevVertex2;
                    }
                    // In polygon mode an edge is selected when the poly of either adjacent face is
                    // selected. A missing faceA or faceB counts as unselected.
                    if (this.objectMode == UVUnwrapForm.ObjectMode.polygon)
                    {
                        foreach (UVUnwrapOp.UVEdge edge in this.uvPolyEdges)
                        {
                            edge.selected = (edge.faceA != null && edge.faceA.uvPoly.selected ? true : edge.faceB != null && edge.faceB.uvPoly.selected);
                        }
                    }
                    // After a change, the derived selections are rebuilt for the current mode. The
                    // rendering flags of all UV vertices are then cleared before the selected ones
                    // are set, so only the current selection ends up marked.
                    if (changed)
                    {
                        switch (this.objectMode)
                        {
                            case UVUnwrapForm.ObjectMode.vertex:
                                {
                                    this.ClearEdgePolygonSelectionFlags();
                                    break;
                                }
                            case UVUnwrapForm.ObjectMode.edge:
                                {
                                    this.UpdateVertexSelectionByEdges();
                                    break;
                                }
                            case UVUnwrapForm.ObjectMode.polygon:
                                {
                                    this.UpdateVertexSelectionByPolygons();
                                    break;
                                }
                            case UVUnwrapForm.ObjectMode.island:
                                {
                                    this.UpdateVertexSelectionByIslands();
                                    break;
                                }
                        }
                        // Each UV vertex reaches its component's ar_VertexRenderingInfos through
                        // its mesh vertex, at vertexIndexInArray.
                        foreach (UVUnwrapOp.UVVertex vertex in this.uvVerticesInternal)
                        {
                            Component component = (Component)vertex.vertex.component;
                            component.ar_VertexRenderingInfos[vertex.vertex.vertexIndexInArray].uvmapingSelected = false;
                        }
                        foreach (UVUnwrapOp.UVVertex selectedVertex in this.selectedUVVerticesInternal)
                        {
                            Component component = (Component)selectedVertex.vertex.component;
                            component.ar_VertexRenderingInfos[selectedVertex.vertex.vertexIndexInArray].uvmapingSelected = true;
                        }
                        // Only a selection key is confirmed here, labelled "Select uv vertex".
                        // When createMoveKey is set, the move key is left as created and true is
                        // still returned.
                        if (!createMoveKey)
                        {
                            this.ConfirmUVSelectMoveKey("Select uv vertex");
                        }
                        return true;
                    }
                    // Reached when nothing changed: UnconfirmUVMoveKey is called instead of
                    // confirming, and the method returns false.
                    this.UnconfirmUVMoveKey();
                }
                return false;
            }

            /// <summary>
            /// Clears selected on every edge and poly of every island; used where the vertex
            /// selection alone defines the state.
            /// </summary>
            private void ClearEdgePolygonSelectionFlags()
            {
                foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
                {
                    foreach (UVUnwrapOp.UVEdge edge in island.uvEdges)
                    {
                        edge.selected = false;
                    }
                    foreach (UVUnwrapOp.UVPoly poly in island.uvPolys)
                    {
                        poly.selected = false;
                    }
                }
            }

            /// <summary>
            /// Edge mode: derives the vertex selection from the selected edges. Poly flags are
            /// cleared first. Then, within each island, the endpoints of selected edges are marked
            /// and the selectable marked vertices are added.
            /// </summary>
            private void UpdateVertexSelectionByEdges()
            {
                foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
                {
                    foreach (UVUnwrapOp.UVPoly poly in island.uvPolys)
                    {
                        poly.selected = false;
                    }
                }
                // The selection list is emptied directly rather than through ClearSelectedItems.
                this.selectedUVVerticesInternal.Clear();
                foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
                {
                    foreach (UVUnwrapOp.UVVertex vertex in island.uvVertices)
                    {
                        vertex.generalFlag = false;
                    }
                    foreach (UVUnwrapOp.UVEdge edge in island.uvEdges)
                    {
                        if (!edge.selected)
                        {
                            continue;
                        }
                        edge.vertA.generalFlag = true;
                        edge.vertB.generalFlag = true;
                    }
                    // Only selectable vertices join, so an unselectable endpoint of a selected
                    // edge stays out.
                    foreach (UVUnwrapOp.UVVertex vertex in island.uvVertices)
                    {
                        if (!vertex.selectable || !vertex.generalFlag)
                        {
                            continue;
                        }
                        this.selectedUVVerticesInternal.Add(vertex);
                    }
                }
            }

            /// <summary>
            /// Polygon mode: every edge flag in every island is cleared before any is set, so edges
            /// from earlier picks do not survive. Then, per island, each selected poly's outerEdges
            /// are selected, and their endpoints become the new vertex selection when selectable.
            /// </summary>
            private void UpdateVertexSelectionByPolygons()
            {
                foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
                {
                    foreach (UVUnwrapOp.UVEdge edge in island.uvEdges)
                    {
                        edge.selected = false;
                    }
                }
                this.selectedUVVerticesInternal.Clear();
                foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
                {
                    foreach (UVUnwrapOp.UVVertex vertex in island.uvVertices)
                    {
                        vertex.generalFlag = false;
                    }
                    foreach (UVUnwrapOp.UVPoly poly in island.uvPolys)
                    {
                        if (!poly.selected)
                        {
                            continue;
                        }
                        // Only outer edges are marked; any other edge of a selected poly stays
                        // cleared.
                        foreach (UVUnwrapOp.UVEdge edge in poly.outerEdges)
                        {
                            edge.selected = true;
                            edge.vertA.generalFlag = true;
                            edge.vertB.generalFlag = true;
                        }
                    }
                    foreach (UVUnwrapOp.UVVertex vertex in island.uvVertices)
                    {
                        if (!vertex.selectable || !vertex.generalFlag)
                        {
                            continue;
                        }
                        this.selectedUVVerticesInternal.Add(vertex);
                    }
                }
            }

            /// <summary>
            /// Island mode keeps the vertex selection built by the island expansion and only clears
            /// edge and poly flags.
            /// </summary>
            private void UpdateVertexSelectionByIslands()
            {
                this.ClearEdgePolygonSelectionFlags();
            }

            /// <summary>
            /// Adapts the base signature to the overload that reports the hit as a UVVertex through
            /// its last out parameter, and returns that vertex as underCursorItem.
            /// </summary>
            protected override void DetectUnderCursorItem(int x, int y, object sourceItem, out object underCursorItem, out bool underCursorItemIsOpenMeshEdgeVertex, out bool underCursorItemBelongsToSameVertexHolder, out bool hasUnderCursorItem, out bool hasUnderCursorSelectedItem)
            {
                UVUnwrapOp.UVVertex vertex;
                DetectUnderCursorItem(x, y, sourceItem, out underCursorItemIsOpenMeshEdgeVertex, out underCursorItemBelongsToSameVertexHolder, out hasUnderCursorItem, out hasUnderCursorSelectedItem, out vertex);
                underCursorItem = vertex;
            }
        }
    }
}
