/*
 * Menu handlers for the retopology line tool that act on its drawn lines (chCurves) and guide
 * lines (guideLines). They cut selected meshes along line segments, snap or mirror lines about the
 * symmetry plane, remove single-point lines, set per-line colours, hide or show mesh vertices that
 * guide-line points are snapped to, and build guide lines or patches. Most handlers act on
 * LineOrGuideLineUnderCursor and return early when nothing applies. Handlers that change lines
 * open an undo record first and finish by setting updateScrDataRequired and redrawing every view.
 * Curve points are stored in curve-holding space, so positions go through GetCurveHoldingMatrix to
 * reach world space and through its inverse to come back.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo
        {
            #region cut mesh with lines

            /// <summary>The line under the cursor, or all drawn lines when none is.</summary>
            ArrayList LinesForMeshAction()
            {
                // A line under the cursor limits the action to that one line. Otherwise the result
                // is a new ArrayList filled from chCurves, so guide lines are not part of the
                // fallback.
                CharacterHolder ch = LineOrGuideLineUnderCursor;
                return ch != null ? new ArrayList { ch } : new ArrayList(chCurves);
            }

            /// <summary>World positions of the points of a line's first curve.</summary>
            static Vector3[] GetLineWorldPoints(CharacterHolder ch)
            {
                // This assumes the character is a CurveCharacter with at least one curve, and only
                // curves[0] is read. The returned array has the same order and count as
                // curve.points, and callers rely on that when they write back by index.
                CurveCharacter cc = (CurveCharacter)ch.character;
                Curve curve = (Curve)cc.curves[0];
                Matrix m = cc.GetCurveHoldingMatrix();
                Vector3[] pts = new Vector3[curve.points.Count];
                for (int i = 0; i < pts.Length; i++)
                {
                    // vPos is stored in curve-holding space, and multiplying by the holding matrix
                    // gives the world position.
                    pts[i] = Vector3.TransformCoordinate(((CubicPoint)curve.points[i]).vPos, m);
                }
                return pts;
            }

            /// <summary>
            /// Slices the selected editable meshes along every segment of the lines, each cut kept to
            /// the segment's screen span. Screen space: the cut plane holds the segment and the view
            /// ray; 3D: it holds the segment and the direction from the mesh centre to the segment.
            /// </summary>
            void CutMeshWithLines(bool in3D)
            {
                ArrayList lines = LinesForMeshAction();
                ArrayList meshes = modelDesigner.SelectedEditableMeshes();
                // The method returns before the undo key is made, so an empty call leaves no undo
                // entry.
                if (lines.Count == 0 || meshes.Count == 0)
                {
                    return;
                }
                AbstractGraphicWindow.PresentTarget prt = modelDesigner.graphicWindow.selectedPresentTarget;
                modelDesigner.undoRedoManager.CreateTemperary(in3D ? "Cut mesh with lines (3D)" : "Cut mesh with lines", null, meshes);
                bool changed = false;
                foreach (Component mesh in meshes)
                {
                    Matrix frame = mesh.frame.CombinedTransformationMatrix;
                    // This reads the translation row of the combined matrix, which is the frame's
                    // world origin and not the centroid of the vertices. It is used only as the
                    // reference point for 3D cuts.
                    Vector3 meshCenter = new Vector3(frame.M41, frame.M42, frame.M43);
                    bool meshChanged = false;
                    foreach (CharacterHolder ch in lines)
                    {
                        Vector3[] pts = GetLineWorldPoints(ch);
                        // A closed line gets one extra segment from the last point back to the
                        // first, through the modulo on the next line. For example, 4 points give
                        // 0-1, 1-2, 2-3 and 3-0 when closed, and only the first three when open. A
                        // one-point open line gives no segments.
                        int segCount = ((CurveCharacter)ch.character).IsEnclosed ? pts.Length : pts.Length - 1;
                        for (int i = 0; i < segCount; i++)
                        {
                            Vector3 a = pts[i], b = pts[(i + 1) % pts.Length];
                            Vector3 mid = (a + b) * 0.5f;
                            // In screen mode, side runs from the eye to the segment midpoint, so
                            // the plane contains the view ray and looks on screen like the drawn
                            // segment. In 3D mode, side points away from the mesh origin instead.
                            Vector3 side = in3D ? mid - meshCenter : mid - prt.vEyePt;
                            // Taking the cross product of the segment and side gives a normal to
                            // the plane that contains both.
                            Vector3 normal = Vector3.Cross(b - a, side);
                            // The normal collapses when the segment has zero length or lies along
                            // side, for example a segment pointing straight at the eye in screen
                            // mode. That segment is skipped and no cut is made.
                            if (normal.Length() < 1e-6f)
                            {
                                continue;
                            }
                            normal = My3DUtil.NormalizeVector3(normal);
                            // These screen positions of the segment ends are passed to
                            // SliceComponent together with the plane. The boolean flags are passed
                            // as they stand.
                            Vector2 scrA = prt.cursorClerk.GetScreenPtFromWorldSpacePt(a);
                            Vector2 scrB = prt.cursorClerk.GetScreenPtFromWorldSpacePt(b);
                            if (Util.SliceComponent(mesh, a, normal, modelDesigner.IsSymmetryFlagOn, true, false, false, false, new ArrayList(),
                                true, scrA, scrB, false, -1, false))
                            {
                                // Subobject arrays are tidied after each successful slice, so the
                                // next segment cuts the updated topology.
                                mesh.TidyUpSubobjectArrays();
                                meshChanged = true;
                            }
                        }
                    }
                    if (meshChanged)
                    {
                        // The mesh is rebuilt once after all its cuts. If it has a subdivision
                        // copy, that copy is regenerated at the mesh's current level.
                        mesh.meshNotUpdated = true;
                        mesh.UpdateMesh();
                        mesh.changeFlags.transformed = true;
                        if (mesh.subdivisionComponent != null)
                            Component.SubDivideComponent(mesh, mesh.subdivisionLevel);
                        changed = true;
                    }
                }
                if (changed) modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                else modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                updateScrDataRequired = true;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// Both menu entries share CutMeshWithLines and differ only in the in3D flag.
            /// </summary>
            void mnuCutMesh_Click(object sender, EventArgs e) { CutMeshWithLines(false); }
            void mnuCutMesh3D_Click(object sender, EventArgs e) { CutMeshWithLines(true); }

            #endregion

            #region symmetry lines

            /// <summary>Puts every point of the line under the cursor onto the symmetry plane.</summary>
            void mnuAlignToSymmetryPlane_Click(object sender, EventArgs e)
            {
                CharacterHolder ch = LineOrGuideLineUnderCursor;
                Component comp;
                int axis;
                // GetSymmetryIndex supplies the symmetry component and axis, 0, 1 or 2. A null
                // component or a negative axis means no symmetry is active, and the handler does
                // nothing.
                GetSymmetryIndex(out comp, out axis);
                if (ch == null || comp == null || axis < 0)
                {
                    return;
                }
                undoRedoManager.CreateRecord("Align to symmetry plane");
                CurveCharacter cc = (CurveCharacter)ch.character;
                // Each point travels from world space to the component's local space, has its axis
                // coordinate set to zero, then goes back to world space and into curve space. For
                // example, axis 0 turns local (0.3, 1, 2) into (0, 1, 2).
                Matrix toCurve = Matrix.Invert(cc.GetCurveHoldingMatrix());
                Matrix toWorld = comp.frame.CombinedTransformationMatrix;
                Matrix toLocal = Matrix.Invert(toWorld);
                Vector3[] pts = GetLineWorldPoints(ch);
                Curve curve = (Curve)cc.curves[0];
                for (int i = 0; i < pts.Length; i++)
                {
                    Vector3 local = Vector3.TransformCoordinate(pts[i], toLocal);
                    if (axis == 0) local.X = 0; else if (axis == 1) local.Y = 0; else local.Z = 0;
                    CubicPoint cp = (CubicPoint)curve.points[i];
                    cp.vPos = Vector3.TransformCoordinate(Vector3.TransformCoordinate(local, toWorld), toCurve);
                    // Each moved point is flagged as snapped to the symmetry centre.
                    cp.snappedToSymmetryCenter = true;
                }
                // The curve's segments are rebuilt because its point positions have changed.
                CurveCharacter.SetupCurveSegment(cc, 0);
                ClearHelperLines(ch);
                updateScrDataRequired = true;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>Adds the mirror image (about the symmetry plane) of the line under the cursor, of the same kind.</summary>
            void mnuGenerateSymmetryLine_Click(object sender, EventArgs e)
            {
                CharacterHolder src = LineOrGuideLineUnderCursor;
                Component comp;
                int axis;
                GetSymmetryIndex(out comp, out axis);
                if (src == null || comp == null || axis < 0)
                {
                    return;
                }
                var record = undoRedoManager.CreateRecord("Generate symmetry line");
                // The copy is created in the source's lineList and filled by CopyContents before
                // mirroring. Its own holding matrix is used for the conversion back to curve
                // space.
                CharacterHolder copy = CreateACurveObject(((CurveCharacter)src.character).lineList);
                CopyContents(src, copy);
                CurveCharacter cc = (CurveCharacter)copy.character;
                Matrix toCurve = Matrix.Invert(cc.GetCurveHoldingMatrix());
                Matrix toWorld = comp.frame.CombinedTransformationMatrix;
                Matrix toLocal = Matrix.Invert(toWorld);
                Curve curve = (Curve)cc.curves[0];
                Vector3[] pts = GetLineWorldPoints(copy);
                for (int i = 0; i < pts.Length; i++)
                {
                    Vector3 local = Vector3.TransformCoordinate(pts[i], toLocal);
                    // Negating the local coordinate on the axis mirrors the point. For example,
                    // axis 0 turns local (0.3, 1, 2) into (-0.3, 1, 2).
                    if (axis == 0) local.X = -local.X; else if (axis == 1) local.Y = -local.Y; else local.Z = -local.Z;
                    CubicPoint cp = (CubicPoint)curve.points[i];
                    cp.vPos = Vector3.TransformCoordinate(Vector3.TransformCoordinate(local, toWorld), toCurve);
                    // A mirrored point no longer sits on the source's snapped vertex, so the copy
                    // keeps no vertex tie.
                    cp.obj = null;
                }
                CurveCharacter.SetupCurveSegment(cc, 0);
                // The copy keeps the source's kind. It joins guideLines or chCurves, and the
                // matching add entry goes into the same undo record so that undo removes it.
                if (guideLines.Contains(src))
                {
                    guideLines.Add(copy);
                    undoRedoManager.InsertAddGuideLineRecord(record, copy);
                }
                else
                {
                    chCurves.Add(copy);
                    undoRedoManager.InsertAddLineRecord(record, copy);
                }
                updateScrDataRequired = true;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            #endregion

            #region dots

            /// <summary>
            /// The tool keeps no separate dot list; a dot object is a line of a single point, so all
            /// single-point lines and guide lines are removed.
            /// </summary>
            void mnuRemoveAllDots_Click(object sender, EventArgs e)
            {
                ArrayList dots = new ArrayList();
                // Both drawn lines and guide lines are scanned, and any line whose first curve has
                // exactly one point counts as a dot.
                foreach (ArrayList list in new ArrayList[] { chCurves, guideLines })
                {
                    foreach (CharacterHolder ch in list)
                    {
                        if (((Curve)((CurveCharacter)ch.character).curves[0]).points.Count == 1) dots.Add(ch);
                    }
                }
                // If there are no dots, no undo record is created.
                if (dots.Count == 0)
                {
                    return;
                }
                undoRedoManager.CreateRecord("Remove all dot objects");
                RemoveLines(dots);
            }

            #endregion

            #region individual colours

            static Curve FirstCurve(CharacterHolder ch)
            {
                return (Curve)((CurveCharacter)ch.character).curves[0];
            }

            /// <summary>Gives the line under the cursor its own colour (starting from the last one used).</summary>
            void mnuIndividualColor_Click(object sender, EventArgs e)
            {
                CharacterHolder ch = LineOrGuideLineUnderCursor;
                if (ch == null)
                {
                    return;
                }
                Curve curve = FirstCurve(ch);
                // The colour offered starts with the line's own colour, falls back to the last
                // colour used, and then to the default guide-line colour.
                int argb = curve.refColor != null ? curve.refColor.i
                    : Curve.refColor_LastUsed != null ? Curve.refColor_LastUsed.i : Curve.CurveGuideLineColor;
                // When PickColor returns false, no record is made and nothing changes.
                if (!PickColor(ref argb))
                {
                    return;
                }
                undoRedoManager.CreateRecord("Individual color");
                // The line and the shared last-used slot each get their own new ReferenceInt.
                curve.refColor = new ReferenceInt(argb);
                Curve.refColor_LastUsed = new ReferenceInt(argb);
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            void mnuResetIndividualColor_Click(object sender, EventArgs e)
            {
                CharacterHolder ch = LineOrGuideLineUnderCursor;
                // A line without an individual colour has nothing to reset, so no record is made.
                if (ch == null || FirstCurve(ch).refColor == null)
                {
                    return;
                }
                undoRedoManager.CreateRecord("Reset individual color");
                FirstCurve(ch).refColor = null;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            void mnuResetAllToDefaultColor_Click(object sender, EventArgs e)
            {
                // The record is made even when no line has an individual colour.
                undoRedoManager.CreateRecord("Reset all to default color");
                foreach (ArrayList list in new ArrayList[] { chCurves, guideLines })
                {
                    foreach (CharacterHolder ch in list)
                    {
                        FirstCurve(ch).refColor = null;
                    }
                }
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            #endregion

            #region hide vertices along guide lines

            /// <summary>The guide lines with the same individual colour (or none) as the guide line under the cursor.</summary>
            ArrayList GuideLinesInColorGroupOfHighlighted()
            {
                ArrayList result = new ArrayList();
                // Only the highlighted guide line counts here, not a drawn line. Without one, the
                // group is empty.
                if (underCursorGuideLine == null)
                {
                    return result;
                }
                ReferenceInt c = FirstCurve(underCursorGuideLine).refColor;
                foreach (CharacterHolder ch in guideLines)
                {
                    ReferenceInt ci = FirstCurve(ch).refColor;
                    // Lines belong to the same group when both have no colour, or when both have
                    // colours with the same ARGB value.
                    if ((c == null && ci == null) || (c != null && ci != null && c.i == ci.i)) result.Add(ch);
                }
                return result;
            }

            /// <summary>Hides or shows the mesh vertices the points of the guide lines are snapped to.</summary>
            void SetVertexHiddenAlongGuideLines(ArrayList lines, bool hidden)
            {
                foreach (CharacterHolder ch in lines)
                {
                    foreach (CubicPoint cp in FirstCurve(ch).points)
                    {
                        // Only points snapped to a Vertex have any effect. These hide and show
                        // handlers create no undo record.
                        Vertex v = cp.obj as Vertex;
                        if (v != null)
                        {
                            v.selfHidden = hidden;
                            // The owning component is marked so its mesh is rebuilt with the new
                            // visibility.
                            v.component.meshNotUpdated = true;
                        }
                    }
                }
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            void mnuHideVertexAlongAllGuideLines_Click(object sender, EventArgs e)
            {
                SetVertexHiddenAlongGuideLines(guideLines, true);
            }

            void mnuHideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine_Click(object sender, EventArgs e)
            {
                SetVertexHiddenAlongGuideLines(GuideLinesInColorGroupOfHighlighted(), true);
            }

            void mnuHideVertexAlongHighlightedGuideLine_Click(object sender, EventArgs e)
            {
                if (underCursorGuideLine != null) SetVertexHiddenAlongGuideLines(new ArrayList { underCursorGuideLine }, true);
            }

            /// <summary>Shows again every vertex of the meshes the guide lines are snapped to.</summary>
            void mnuUnhideVertices_Click(object sender, EventArgs e)
            {
                // This collects each component touched by any guide-line point, and the Contains
                // check keeps every component to a single entry.
                ArrayList comps = new ArrayList();
                foreach (CharacterHolder ch in guideLines)
                {
                    foreach (CubicPoint cp in FirstCurve(ch).points)
                    {
                        Vertex v = cp.obj as Vertex;
                        if (v != null && !comps.Contains(v.component)) comps.Add(v.component);
                    }
                }
                foreach (Component comp in comps)
                {
                    // Every vertex of those components is shown again, not just the snapped ones.
                    // The cast assumes each entry in ar_Vertexs is a Vertex.
                    foreach (BaseVertex v in comp.ar_Vertexs) ((Vertex)v).selfHidden = false;
                    comp.meshNotUpdated = true;
                }
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            void mnuUnhideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine_Click(object sender, EventArgs e)
            {
                SetVertexHiddenAlongGuideLines(GuideLinesInColorGroupOfHighlighted(), false);
            }

            void mnuUnhideVertexAlongHighlightedGuideLine_Click(object sender, EventArgs e)
            {
                if (underCursorGuideLine != null) SetVertexHiddenAlongGuideLines(new ArrayList { underCursorGuideLine }, false);
            }

            #endregion

            #region patches

            /// <summary>
            /// Adds guide lines along the borders of Voronoi cells grown over each retopo reference
            /// mesh; each route becomes one line tied to the mesh vertices it starts and ends on.
            /// </summary>
            void mnuCreateVoronoiLines_Click(object sender, EventArgs e)
            {
                ArrayList routes = new ArrayList();
                // Only retopo reference objects that are meshes take part. Every one of their
                // components adds its routes to the same list.
                foreach (CharacterHolder refCh in modelDesigner.sceneExplorerControl.retopoReferenceObjects)
                {
                    if (!refCh.isMeshObject)
                    {
                        continue;
                    }
                    foreach (Component c in refCh.components)
                    {
                        Util.CreateVertexVoronoiSelection2(c, routes);
                    }
                }
                if (routes.Count == 0)
                {
                    return;
                }
                var record = undoRedoManager.CreateRecord("Create Voronoi lines");
                foreach (ArrayList route in routes)
                {
                    // A route with fewer than two points cannot form a segment and is skipped.
                    if (route.Count < 2)
                    {
                        continue;
                    }
                    CharacterHolder line = CreateACurveObject(false);
                    CurveCharacter cc = (CurveCharacter)line.character;
                    Matrix toCurve = Matrix.Invert(cc.GetCurveHoldingMatrix());
                    Curve curve = FirstCurve(line);
                    foreach (CubicPoint cp in route)
                    {
                        // The route's CubicPoint objects are reused directly. Their positions are
                        // treated as world positions and converted into the new line's curve
                        // space.
                        cp.vPos = Vector3.TransformCoordinate(cp.vPos, toCurve);
                        curve.points.Add(cp);
                    }
                    CurveCharacter.SetupCurveSegment(cc, 0);
                    guideLines.Add(line);
                    undoRedoManager.InsertAddGuideLineRecord(record, line);
                }
                updateScrDataRequired = true;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>Builds the mesh from the lines in quad strip patch mode.</summary>
            void CreateQuadStrips()
            {
                // Patch mode is set before ConvertLinesToMesh so the conversion builds quad
                // strips. All three quad-strip menu entries below end up here.
                SetPatchMode(DrawMeshControlUsed.mnuQuadStripPatch);
                ConvertLinesToMesh();
            }

            void mnuCreateQuadStrips_Click(object sender, EventArgs e) { CreateQuadStrips(); }
            void mnuCreateQuadStripsRelax_Click(object sender, EventArgs e) { CreateQuadStrips(); }
            void mnuCreateQuadStripsSimple_Click(object sender, EventArgs e) { CreateQuadStrips(); }

            /// <summary>One n-sided polygon through the points of the closed line under the cursor.</summary>
            void mnuCreateNGonPatch_Click(object sender, EventArgs e)
            {
                CharacterHolder ch = LineOrGuideLineUnderCursor;
                // Only a closed line under the cursor can bound the polygon, and it needs at least
                // three points.
                if (ch == null || !((CurveCharacter)ch.character).IsEnclosed)
                {
                    return;
                }
                Vector3[] pts = GetLineWorldPoints(ch);
                if (pts.Length < 3)
                {
                    return;
                }
                ArrayList loop = new ArrayList();
                Curve curve = FirstCurve(ch);
                for (int i = 0; i < pts.Length; i++)
                {
                    // Each curve point becomes a FinalPoint with its world position, the vertex it
                    // is snapped to if any, and its place in the loop as index.
                    FinalPoint fp = new FinalPoint(new ArrayList(), true);
                    fp.vPos = pts[i];
                    fp.refVPos = new ReferenceVector3(pts[i]);
                    fp.vertexSnap = ((CubicPoint)curve.points[i]).obj as Vertex;
                    fp.index = i;
                    loop.Add(fp);
                }
                // The loop is passed to CreateMesh as a single PolyHolder.
                CreateMesh(new ArrayList { new PolyHolder(loop, modelDesigner, false) }, loop, true, false);
                updateScrDataRequired = true;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            #endregion
        }
    }
}
