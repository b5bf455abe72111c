/*
 * Runs the retopo tool's line menu and option control: removing, closing, breaking, moving,
 * copying, importing and exporting lines, plus colours, guide line width and transparency, patch
 * modes, symmetry and spline projection. The tool keeps two line lists, chCurves for drawn lines
 * and guideLines for guide lines, and most edits follow one order: return early on empty input,
 * open an undo record, change the lists, set updateScrDataRequired so the lines' screen data is
 * built again, then redraw all views. The popup handler reads the under-cursor fields to enable
 * items before the menu opens. Many option handlers only flip a menu check or a static Curve
 * setting and redraw.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo
        {
            #region option control and menu helpers

            /// <summary>
            /// The control is fetched through the stream line engine on every access rather than
            /// stored, so each handler reads whatever control the engine holds at that moment.
            /// </summary>
            DrawMeshControl DrawMeshControlUsed
            {
                get { return modelDesigner.streamLineEngine.drawMeshControl; }
            }

            /// <summary>Shows or hides the option control's help and hotkey text.</summary>
            void btnHelp_Click(object sender, EventArgs e)
            {
                // The hotkey text box's visibility is inverted, so a second click hides what the
                // first showed.
                DrawMeshControlUsed.txtHotKey.Visible = !DrawMeshControlUsed.txtHotKey.Visible;
            }

            /// <summary>Builds the mesh from the drawn lines; the lines are taken out once it is made.</summary>
            void btnConvertLinesToMesh_Click(object sender, EventArgs e)
            {
                ConvertLinesToMesh();
            }

            void ConvertLinesToMesh()
            {
                // With no drawn lines nothing is built. CreateGeometry is not called and no views
                // are redrawn.
                if (chCurves.Count == 0)
                {
                    return;
                }
                // the lines a mesh is made of are used up, as CreateMesh's linesToRemove; undo brings them back
                createdMeshPolys.Clear();
                CreateGeometry(null, false, null, false, true, false, true);
                // createdMeshPolys was cleared just before, so its count reflects only this run.
                // When nothing was made, every line stays in the tool and can be edited and tried
                // again.
                if (createdMeshPolys.Count > 0)
                {
                    // A copy of chCurves is passed because RemoveLines removes each entry from
                    // chCurves while looping over its argument. Looping over chCurves itself would
                    // make the ArrayList enumerator throw on modification.
                    RemoveLines(new ArrayList(chCurves));
                }
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            void mnuConvertToMesh_Click(object sender, EventArgs e)
            {
                ConvertLinesToMesh();
            }

            /// <summary>Ticks or unticks a menu item that stands for an on/off option.</summary>
            void ToggleMenuCheck(MenuItem item)
            {
                // The item's Checked flag is the only state that changes here. All views are
                // redrawn afterwards.
                item.Checked = !item.Checked;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>Lets the user pick a colour, starting from argb; returns false when cancelled.</summary>
            static bool PickColor(ref int argb)
            {
                // The using block disposes the dialog whether or not the user confirms.
                using (ColorDialog dlg = new ColorDialog())
                {
                    // FromArgb and ToArgb keep the alpha byte, so a colour that is opened and
                    // confirmed unchanged keeps the same int value. On cancel argb is left as it
                    // was and false is returned.
                    dlg.Color = Color.FromArgb(argb);
                    // FullOpen shows the custom colour part of the dialog when it opens.
                    dlg.FullOpen = true;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        argb = dlg.Color.ToArgb();
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Before the line menu opens, the items that work on the line under the cursor are
            /// enabled only when there is one, and the option items show their current state.
            /// </summary>
            void contexMenuLine_Popup(object sender, EventArgs e)
            {
                DrawMeshControl c = DrawMeshControlUsed;
                bool lineUnderCursor = underCursorCharacter != null;
                // A guide line under the cursor counts only while guide lines are not frozen, so a
                // frozen guide line never enables items such as Delete or Break.
                bool guideUnderCursor = underCursorGuideLine != null && !guideLineFrozen;
                c.mnuDelete.Enabled = lineUnderCursor || guideUnderCursor;
                c.mnuBreak.Enabled = lineUnderCursor || guideUnderCursor;
                c.mnuCloseLine.Enabled = lineUnderCursor || guideUnderCursor;
                // Converting to a guide line is enabled only for a drawn line, because a guide
                // line under the cursor already is one.
                c.mnuconvertToGuideLine.Enabled = lineUnderCursor;
                c.mnuCopyAndConvertHighlighted.Enabled = lineUnderCursor || guideUnderCursor;
                // The whole-list items are enabled by the size of the list they act on. For
                // example, with three drawn lines and no guide lines, Delete All and Convert All
                // To Guide Lines are on, and the two guide line items are off.
                c.mnuDeleteAll.Enabled = chCurves.Count > 0;
                c.mnuRemoveAllGuideLine.Enabled = guideLines.Count > 0;
                c.mnuConvertAllToGuideLines.Enabled = chCurves.Count > 0;
                c.mnuConvertAllToNormalLines.Enabled = guideLines.Count > 0;
                // The check marks are refreshed from the shared static settings on every popup, so
                // they match changes made elsewhere.
                c.mnuGuideLineVisible.Checked = Curve.CurveGuideLineVisible;
                c.mnuGuideLineFrozen.Checked = guideLineFrozen;
                UpdateGuideLineWidthChecks();
                UpdateGuideLineTransparencyChecks();
            }

            #endregion

            #region lines

            /// <summary>The line under the cursor, or the guide line under it when guide lines are not frozen.</summary>
            CharacterHolder LineOrGuideLineUnderCursor
            {
                get
                {
                    // A drawn line takes precedence when a drawn line and a guide line are both
                    // under the cursor.
                    if (underCursorCharacter != null) return underCursorCharacter;
                    if (underCursorGuideLine != null && !guideLineFrozen) return underCursorGuideLine;
                    return null;
                }
            }

            /// <summary>Takes lines out of the tool (kept alive, so undo can bring them back).</summary>
            void RemoveLines(ArrayList lines)
            {
                // Each line is removed from both lists, so the caller does not need to know which
                // kind it is. Removing a line that is absent from a list does nothing.
                foreach (CharacterHolder ch in lines)
                {
                    chCurves.Remove(ch);
                    guideLines.Remove(ch);
                    // The line's spline table entry and helper lines go with it, so neither
                    // HighlightedSplineCurves nor drawing finds a stale entry.
                    chCurve_spline_table.Remove(ch);
                    ClearHelperLines(ch);
                    // The under-cursor fields are cleared so the menu and the Delete key cannot
                    // act on a line that is no longer in the tool.
                    if (underCursorCharacter == ch) underCursorCharacter = null;
                    if (underCursorGuideLine == ch) underCursorGuideLine = null;
                }
                // Cached screen points are dropped and a rebuild is flagged. Without this, removed
                // lines could still be drawn or picked from old screen data.
                scrFinalPts.Clear();
                updateScrDataRequired = true;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            void mnuDelete_Click(object sender, EventArgs e)
            {
                CharacterHolder ch = LineOrGuideLineUnderCursor;
                // Nothing under the cursor means no undo record is opened, so undo history gets no
                // empty step.
                if (ch == null)
                {
                    return;
                }
                // The undo record is opened before the lists change.
                undoRedoManager.CreateRecord("Remove line");
                RemoveLines(new ArrayList { ch });
            }

            /// <summary>A key while the tool runs: Delete removes the highlighted line, as the line menu's Remove Highlighted Lines says.</summary>
            public bool OnKeyDown(KeyEventArgs e)
            {
                // Only the Delete key is handled. The return value tells the caller whether the
                // key was used, and every other key gives false.
                if (e.KeyCode != Keys.Delete)
                {
                    return false;
                }
                // The key event args are passed as the EventArgs argument. mnuDelete_Click uses
                // neither its sender nor its args.
                mnuDelete_Click(this, e);
                return true;
            }

            void mnuDeleteAll_Click(object sender, EventArgs e)
            {
                // An empty list returns before any undo record is created.
                if (chCurves.Count == 0)
                {
                    return;
                }
                undoRedoManager.CreateRecord("Remove all lines");
                // A copy is passed because RemoveLines removes from chCurves while it loops.
                RemoveLines(new ArrayList(chCurves));
            }

            void mnuRemoveAllGuideLine_Click(object sender, EventArgs e)
            {
                if (guideLines.Count == 0)
                {
                    return;
                }
                undoRedoManager.CreateRecord("Remove all guide lines");
                // As above, guideLines is copied because RemoveLines removes from it during the
                // loop.
                RemoveLines(new ArrayList(guideLines));
            }

            void mnuBreak_Click(object sender, EventArgs e)
            {
                BreakLine();
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>Closes the open line under the cursor.</summary>
            void mnuCloseLine_Click(object sender, EventArgs e)
            {
                CharacterHolder ch = LineOrGuideLineUnderCursor;
                // No line under the cursor, or a line that is already closed, returns before an
                // undo record is created.
                if (ch == null || ((CurveCharacter)ch.character).IsEnclosed)
                {
                    return;
                }
                undoRedoManager.CreateRecord("Close line");
                ArrayList modified;
                // Only curve 0 of the line is closed, and the modified list it returns is not read
                // here.
                CurveCharacter.CloseSpline((CurveCharacter)ch.character, 0, out modified);
                // Helper lines are cleared after the shape changes, so none are left from the open
                // shape.
                ClearHelperLines(ch);
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>Moves lines between the drawn lines and the guide lines.</summary>
            void MoveLines(ArrayList lines, bool toGuideLines, string description)
            {
                // An empty list returns before the undo record, so converting an empty list leaves
                // the history unchanged.
                if (lines.Count == 0)
                {
                    return;
                }
                undoRedoManager.CreateRecord(description);
                foreach (CharacterHolder ch in lines)
                {
                    ClearHelperLines(ch);
                    if (toGuideLines)
                    {
                        chCurves.Remove(ch);
                        // The Contains checks stop a line from entering the same list twice. For
                        // example, moving a line that is already a guide line to the guide lines
                        // removes nothing from chCurves and adds nothing to guideLines.
                        if (!guideLines.Contains(ch)) guideLines.Add(ch);
                    }
                    else
                    {
                        guideLines.Remove(ch);
                        if (!chCurves.Contains(ch)) chCurves.Add(ch);
                    }
                }
                // Moving a line between lists changes how it is drawn, so the screen data is
                // flagged for a rebuild.
                updateScrDataRequired = true;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            void mnuconvertToGuideLine_Click(object sender, EventArgs e)
            {
                // Only a drawn line under the cursor is converted. A guide line under the cursor
                // is ignored here.
                if (underCursorCharacter != null)
                {
                    MoveLines(new ArrayList { underCursorCharacter }, true, "Convert to guide line");
                }
            }

            void mnuConvertAllToGuideLines_Click(object sender, EventArgs e)
            {
                // The list is copied because MoveLines removes from chCurves while it loops over
                // its argument.
                MoveLines(new ArrayList(chCurves), true, "Convert all to guide lines");
            }

            void mnuConvertAllToNormalLines_Click(object sender, EventArgs e)
            {
                // guideLines is copied for the same reason: MoveLines removes from it during the
                // loop.
                MoveLines(new ArrayList(guideLines), false, "Convert all to normal lines");
            }

            /// <summary>Adds copies of lines to the drawn lines or to the guide lines; the originals stay.</summary>
            void CopyLines(ArrayList lines, bool toGuideLines, string description)
            {
                if (lines.Count == 0)
                {
                    return;
                }
                // The record returned here is reused for every copy, so all lines added by one
                // call are undone together as one step.
                var record = undoRedoManager.CreateRecord(description);
                foreach (CharacterHolder src in lines)
                {
                    // Each copy is made from the source's lineList and then filled by
                    // CopyContents, so the copy is a separate line and later edits to it leave the
                    // source unchanged.
                    CharacterHolder copy = CreateACurveObject(((CurveCharacter)src.character).lineList);
                    CopyContents(src, copy);
                    if (toGuideLines)
                    {
                        guideLines.Add(copy);
                        undoRedoManager.InsertAddGuideLineRecord(record, copy);
                    }
                    else
                    {
                        chCurves.Add(copy);
                        undoRedoManager.InsertAddLineRecord(record, copy);
                    }
                }
                updateScrDataRequired = true;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>A copy of the highlighted line goes to the other kind (a line becomes a guide line copy and back).</summary>
            void mnuCopyAndConvertHighlighted_Click(object sender, EventArgs e)
            {
                CharacterHolder ch = LineOrGuideLineUnderCursor;
                if (ch != null)
                {
                    // The direction comes from where the line now sits. A guide line gives false,
                    // so its copy becomes a drawn line. A drawn line gives true, so its copy
                    // becomes a guide line.
                    CopyLines(new ArrayList { ch }, !guideLines.Contains(ch), "Copy and convert line");
                }
            }

            void mnuCopyAndConvertToAllNormalLines_Click(object sender, EventArgs e)
            {
                CopyLines(new ArrayList(guideLines), false, "Copy guide lines to lines");
            }

            void mnuCopyAndConvertToGuideLines_Click(object sender, EventArgs e)
            {
                CopyLines(new ArrayList(chCurves), true, "Copy lines to guide lines");
            }

            void mnuGenerateGuideLinesFromMeshPoles_Click(object sender, EventArgs e)
            {
                CreateGuideLinesFromExistingMeshPoles();
            }

            #endregion

            #region import

            /// <summary>Turns scene splines into lines of this tool (the first curve of each spline).</summary>
            void ImportSplines(ArrayList splines, string description)
            {
                ArrayList curveChs = new ArrayList();
                foreach (CharacterHolder ch in splines)
                {
                    // Only non-mesh characters whose character is a CurveCharacter with at least
                    // one curve are imported. Mesh objects and empty splines are skipped without
                    // notice.
                    if (!ch.isMeshObject && ch.character is CurveCharacter && ((CurveCharacter)ch.character).curves.Count > 0)
                    {
                        curveChs.Add(ch);
                    }
                }
                // When nothing passes the filter the method returns before chCurvesUsedInLastRun
                // is touched, so the previous import is still the one Import Last Used repeats.
                if (curveChs.Count == 0)
                {
                    return;
                }
                // The scene splines themselves are never moved into the tool. Copies are added to
                // the drawn lines, and the originals stay in the scene.
                CopyLines(curveChs, false, description);
                // The last-used list is replaced, not extended. It ends up holding only the
                // sources that passed the filter in this import.
                chCurvesUsedInLastRun.Clear();
                chCurvesUsedInLastRun.AddRange(curveChs);
            }

            /// <summary>Imports the selected scene splines as lines.</summary>
            void Import()
            {
                ArrayList selected = new ArrayList();
                foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                {
                    // Only selected spline characters are passed on. ImportSplines filters them
                    // again for type and curves.
                    if (ch.Selected) selected.Add(ch);
                }
                ImportSplines(selected, "Import lines");
            }

            /// <summary>Imports every visible scene spline as lines.</summary>
            void ImportFromScene()
            {
                ArrayList visible = new ArrayList();
                foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                {
                    // Hidden spline characters are left out, and every visible one is offered to
                    // ImportSplines.
                    if (!ch.hidden_XXX) visible.Add(ch);
                }
                ImportSplines(visible, "Import lines from scene");
            }

            void mnuImportFromScene_Click(object sender, EventArgs e)
            {
                ImportFromScene();
            }

            /// <summary>Imports again the splines of the last import.</summary>
            void mnuImportLastUsed_Click(object sender, EventArgs e)
            {
                // Each repeat adds a new set of copies, so using it twice gives two copies of
                // every spline.
                ImportSplines(new ArrayList(chCurvesUsedInLastRun), "Import last used lines");
            }

            /// <summary>Makes the selected mesh objects retopo reference objects.</summary>
            void AddRetopoReference()
            {
                ArrayList meshes = new ArrayList();
                // Only mesh objects among the selected characters are kept. When none are
                // selected, the scene explorer is not called and nothing is redrawn.
                foreach (CharacterHolder ch in modelDesigner.AllSelectedCharacters)
                {
                    if (ch.isMeshObject) meshes.Add(ch);
                }
                if (meshes.Count > 0)
                {
                    modelDesigner.sceneExplorerControl.AddRetopoRefernceObjects(meshes);
                    modelDesigner.graphicWindow.UpdateAllViews();
                }
            }

            #endregion

            #region options

            // The tool options the menu picks (the same as the option control's buttons).
            void mnuDraw_Click(object sender, EventArgs e) { DrawMeshControlUsed.rdbDraw.Checked = true; }
            void mnuMeshBrush_Click(object sender, EventArgs e) { DrawMeshControlUsed.rdbMeshBrush.Checked = true; }
            void mnuMeshCut_Click(object sender, EventArgs e) { DrawMeshControlUsed.rdbMeshCut.Checked = true; }
            void mnuMeshTweak_Click(object sender, EventArgs e) { DrawMeshControlUsed.rdbMeshTweak.Checked = true; }
            void mnuAssignedTools_Click(object sender, EventArgs e) { DrawMeshControlUsed.rdbAssignedTools.Checked = true; }

            void mnuGuideLineVisible_Click(object sender, EventArgs e)
            {
                // The visibility flag is static on Curve, so it applies to guide lines in every
                // view. The menu check is set from it and not toggled on its own, so the two
                // cannot drift apart.
                Curve.CurveGuideLineVisible = !Curve.CurveGuideLineVisible;
                DrawMeshControlUsed.mnuGuideLineVisible.Checked = Curve.CurveGuideLineVisible;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>Frozen guide lines can be seen but not picked or edited.</summary>
            void mnuGuideLineFrozen_Click(object sender, EventArgs e)
            {
                guideLineFrozen = !guideLineFrozen;
                // The static Curve flag is kept equal to the tool's own field, so both hold the
                // same frozen state.
                Curve.CurveGuideLineFrozen = guideLineFrozen;
                DrawMeshControlUsed.mnuGuideLineFrozen.Checked = guideLineFrozen;
                // A guide line that was highlighted before freezing is forgotten, so menu items
                // and Delete cannot act on a now-frozen line.
                if (guideLineFrozen) underCursorGuideLine = null;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            // The on-screen option buttons shown; each menu item shows or hides one of them.
            void mnuUIVisible_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuUIVisible); }
            void mnuAutoWeldThresholdUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuAutoWeldThresholdUI); }
            void mnuBreakUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuBreakUI); }
            void mnuBridgeUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuBridgeUI); }
            void mnuCloseUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuCloseUI); }
            void mnuColorUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuColorUI); }
            void mnuCutUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuCutUI); }
            void mnuExtrudeUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuExtrudeUI); }
            void mnuFillUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuFillUI); }
            void mnuJoinUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuJoinUI); }
            void mnuPatchUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuPatchUI); }
            void mnuRefineUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuRefineUI); }
            void mnuRemoveUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuRemoveUI); }
            void mnuResumeUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuResumeUI); }
            void mnuSetViewUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuSetViewUI); }
            void mnuTransformUI_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuTransformUI); }
            void mnuMouseButtonSimulatorEnabled_Click(object sender, EventArgs e) { ToggleMenuCheck(DrawMeshControlUsed.mnuMouseButtonSimulatorEnabled); }

            #endregion

            #region guide line width and transparency

            void SetGuideLineWidth(int width)
            {
                // The width is a static Curve setting, so it changes every guide line at once, not
                // only the highlighted ones.
                Curve.CurveGuideLineWidth = width;
                UpdateGuideLineWidthChecks();
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            void UpdateGuideLineWidthChecks()
            {
                DrawMeshControl c = DrawMeshControlUsed;
                MenuItem[] items = { c.mnuGuideLineWidth1, c.mnuGuideLineWidth2, c.mnuGuideLineWidth3, c.mnuGuideLineWidth4, c.mnuGuideLineWidth5,
                    c.mnuGuideLineWidth6, c.mnuGuideLineWidth7, c.mnuGuideLineWidth8, c.mnuGuideLineWidth9, c.mnuGuideLineWidth10,
                    c.mnuGuideLineWidth12, c.mnuGuideLineWidth14, c.mnuGuideLineWidth16, c.mnuGuideLineWidth18, c.mnuGuideLineWidth20 };
                // items and widths are parallel arrays in which index i of one matches index i of
                // the other. For example, width 12 sits at index 10 and checks
                // mnuGuideLineWidth12. A width that is not listed, such as 11, leaves no item
                // checked.
                int[] widths = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 14, 16, 18, 20 };
                for (int i = 0; i < items.Length; i++)
                {
                    // Every item is written on each call, so the old check is cleared in the same
                    // pass that sets the new one.
                    items[i].Checked = widths[i] == Curve.CurveGuideLineWidth;
                }
            }

            void mnuGuideLineWidth1_Click(object sender, EventArgs e) { SetGuideLineWidth(1); }
            void mnuGuideLineWidth2_Click(object sender, EventArgs e) { SetGuideLineWidth(2); }
            void mnuGuideLineWidth3_Click(object sender, EventArgs e) { SetGuideLineWidth(3); }
            void mnuGuideLineWidth4_Click(object sender, EventArgs e) { SetGuideLineWidth(4); }
            void mnuGuideLineWidth5_Click(object sender, EventArgs e) { SetGuideLineWidth(5); }
            void mnuGuideLineWidth6_Click(object sender, EventArgs e) { SetGuideLineWidth(6); }
            void mnuGuideLineWidth7_Click(object sender, EventArgs e) { SetGuideLineWidth(7); }
            void mnuGuideLineWidth8_Click(object sender, EventArgs e) { SetGuideLineWidth(8); }
            void mnuGuideLineWidth9_Click(object sender, EventArgs e) { SetGuideLineWidth(9); }
            void mnuGuideLineWidth10_Click(object sender, EventArgs e) { SetGuideLineWidth(10); }
            void mnuGuideLineWidth12_Click(object sender, EventArgs e) { SetGuideLineWidth(12); }
            void mnuGuideLineWidth14_Click(object sender, EventArgs e) { SetGuideLineWidth(14); }
            void mnuGuideLineWidth16_Click(object sender, EventArgs e) { SetGuideLineWidth(16); }
            void mnuGuideLineWidth18_Click(object sender, EventArgs e) { SetGuideLineWidth(18); }
            void mnuGuideLineWidth20_Click(object sender, EventArgs e) { SetGuideLineWidth(20); }

            void SetGuideLineTransparency(int level)
            {
                // The level is a static Curve setting that holds for every guide line.
                Curve.CurveGuideLineTransparency = level;
                UpdateGuideLineTransparencyChecks();
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            void UpdateGuideLineTransparencyChecks()
            {
                DrawMeshControl c = DrawMeshControlUsed;
                MenuItem[] items = { c.mnuGuideLineTransparency0, c.mnuGuideLineTransparency1, c.mnuGuideLineTransparency2, c.mnuGuideLineTransparency3, c.mnuGuideLineTransparency4,
                    c.mnuGuideLineTransparency5, c.mnuGuideLineTransparency6, c.mnuGuideLineTransparency7, c.mnuGuideLineTransparency8, c.mnuGuideLineTransparency9 };
                for (int i = 0; i < items.Length; i++)
                {
                    // The item index is the level itself, so levels 0 to 9 map straight to the ten
                    // items. Any other level leaves all of them unchecked.
                    items[i].Checked = i == Curve.CurveGuideLineTransparency;
                }
            }

            void mnuGuideLineTransparency0_Click(object sender, EventArgs e) { SetGuideLineTransparency(0); }
            void mnuGuideLineTransparency1_Click(object sender, EventArgs e) { SetGuideLineTransparency(1); }
            void mnuGuideLineTransparency2_Click(object sender, EventArgs e) { SetGuideLineTransparency(2); }
            void mnuGuideLineTransparency3_Click(object sender, EventArgs e) { SetGuideLineTransparency(3); }
            void mnuGuideLineTransparency4_Click(object sender, EventArgs e) { SetGuideLineTransparency(4); }
            void mnuGuideLineTransparency5_Click(object sender, EventArgs e) { SetGuideLineTransparency(5); }
            void mnuGuideLineTransparency6_Click(object sender, EventArgs e) { SetGuideLineTransparency(6); }
            void mnuGuideLineTransparency7_Click(object sender, EventArgs e) { SetGuideLineTransparency(7); }
            void mnuGuideLineTransparency8_Click(object sender, EventArgs e) { SetGuideLineTransparency(8); }
            void mnuGuideLineTransparency9_Click(object sender, EventArgs e) { SetGuideLineTransparency(9); }

            #endregion

            #region colours

            /// <summary>
            /// The ref argument is a static Curve colour field, so a confirmed pick writes the
            /// shared colour directly. Views are redrawn only when the dialog was confirmed.
            /// </summary>
            void PickCurveColor(ref int argb)
            {
                if (PickColor(ref argb))
                {
                    modelDesigner.graphicWindow.UpdateAllViews();
                }
            }

            void mnuDefaultColor_Click(object sender, EventArgs e) { PickCurveColor(ref Curve.RetopoLineColor); }
            void mnuHighlightColor_Click(object sender, EventArgs e) { PickCurveColor(ref Curve.RetopoLineHighlightColor); }
            void mnuDotObjectColor_Click(object sender, EventArgs e) { PickCurveColor(ref Curve.DotObjectColor); }
            void mnuDotObjectSymmetryColor_Click(object sender, EventArgs e) { PickCurveColor(ref Curve.SymmetrDotColor); }
            void mnuDotObjectVertexSnapColor_Click(object sender, EventArgs e) { PickCurveColor(ref Curve.DotVertexSnapColor); }
            void mnuHighlightedDotColor_Click(object sender, EventArgs e) { PickCurveColor(ref Curve.DotHighlightColor); }
            void mnuSplineCameraProjectionDotColor_Click(object sender, EventArgs e) { PickCurveColor(ref Curve.SplineCameraDotColor); }
            void mnuSplineNormalProjectionDotColor_Click(object sender, EventArgs e) { PickCurveColor(ref Curve.SplineNormalDotColor); }
            void mnuSplineSnapNormalProjectionDotColor_Click(object sender, EventArgs e) { PickCurveColor(ref Curve.SplineSnapNormalDotColor); }

            #endregion

            #region patch modes

            /// <summary>The four patch modes exclude each other; the regular patch is the default.</summary>
            void SetPatchMode(MenuItem item)
            {
                DrawMeshControl c = DrawMeshControlUsed;
                // The given item is checked and the other three are unchecked. An item outside
                // these four would leave all of them unchecked.
                foreach (MenuItem mi in new MenuItem[] { c.mnustandardPatch, c.mnuQuadPatch, c.mnuTrianglePatch, c.mnuQuadStripPatch })
                {
                    mi.Checked = mi == item;
                }
            }

            bool IsQuadStripPatch
            {
                // The quad strip mode is read from its menu check, which holds the only state for
                // it.
                get { return DrawMeshControlUsed.mnuQuadStripPatch.Checked; }
            }

            void mnustandardPatch_Click(object sender, EventArgs e) { SetPatchMode(DrawMeshControlUsed.mnustandardPatch); }
            void mnuQuadPatch_Click(object sender, EventArgs e) { SetPatchMode(DrawMeshControlUsed.mnuQuadPatch); }
            void mnuTrianglePatch_Click(object sender, EventArgs e) { SetPatchMode(DrawMeshControlUsed.mnuTrianglePatch); }
            void mnuQuadStripPatch_Click(object sender, EventArgs e) { SetPatchMode(DrawMeshControlUsed.mnuQuadStripPatch); }

            #endregion
            #region symmetry, reference and export

            /// <summary>The symmetry switch changed: the lines' screen data are built again with or without their mirror.</summary>
            void cbxSymmetry_CheckedChanged(object sender, EventArgs e)
            {
                // The mirrored copies come from the screen data, so toggling symmetry requires a
                // rebuild before the next draw.
                updateScrDataRequired = true;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            void mnuSymmetry_Click(object sender, EventArgs e)
            {
                CheckBox cbx = modelDesigner.mainForm.modellingControlBottomBar.cbxSymmetry;
                // The menu only flips the bottom bar's symmetry checkbox. No field in this class
                // is set here.
                cbx.Checked = !cbx.Checked;
            }

            /// <summary>Turns retopo mode (drawing on the reference objects) on or off.</summary>
            void mnuReference_Click(object sender, EventArgs e)
            {
                // Switching retopo mode changes what the lines are drawn on, so their screen data
                // is flagged for a rebuild.
                modelDesigner.sceneExplorerControl.RetopoModeEnabled = !modelDesigner.sceneExplorerControl.RetopoModeEnabled;
                updateScrDataRequired = true;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>Adds a scene spline for each drawn line (and guide line), as one undo step; the lines stay in the tool.</summary>
            void mnuExportLinesIntoScene_Click(object sender, EventArgs e)
            {
                // Drawn lines come first, then guide lines. The lists are copied into a new list
                // so the tool's own lists are not changed.
                ArrayList lines = new ArrayList(chCurves);
                lines.AddRange(guideLines);
                // With no lines of either kind nothing is exported and no scene record is made.
                if (lines.Count == 0)
                {
                    return;
                }
                ArrayList splines = new ArrayList();
                foreach (CharacterHolder src in lines)
                {
                    // Copies are exported so the tool keeps its lines. The copies share no
                    // character with the tool's lines.
                    CharacterHolder copy = CreateACurveObject(((CurveCharacter)src.character).lineList);
                    CopyContents(src, copy);
                    CurveCharacter cc = (CurveCharacter)copy.character;
                    ((Curve)cc.curves[0]).isRetopoLine = false;
                    // Both the first curve's retopo flag and the character's retopo flag are
                    // cleared, so the exported copies act as ordinary scene splines and not as
                    // retopo lines.
                    cc.isForRetopo = false;
                    splines.Add(copy);
                }
                // All copies are added in one call under one description, so the scene receives
                // them together.
                modelDesigner.OnInfoAddCharacterHolder("Export lines into scene", splines, null);
            }

            #endregion
            #region spline projection

            /// <summary>The curves of the highlighted lines, or of the splines they are built from.</summary>
            ArrayList HighlightedSplineCurves()
            {
                ArrayList curves = new ArrayList();
                foreach (CharacterHolder line in highlightedLines)
                {
                    // The as-cast gives null when the line has no spline entry, and the line's own
                    // curve is used in that case.
                    CharacterHolder spline = chCurve_spline_table[line] as CharacterHolder;
                    CharacterHolder source = spline != null ? spline : line;
                    CurveCharacter cc = source.character as CurveCharacter;
                    // Only curve 0 is taken. The Contains check keeps a curve from being listed
                    // twice when two highlighted lines map to the same spline.
                    if (cc != null && cc.curves.Count > 0 && !curves.Contains(cc.curves[0]))
                    {
                        curves.Add(cc.curves[0]);
                    }
                }
                return curves;
            }

            /// <summary>The highlighted splines take the projection options currently set for new splines.</summary>
            void mnuSwitchHighlightedSplinesToCurrentProjectionSetting_Click(object sender, EventArgs e)
            {
                foreach (Curve curve in HighlightedSplineCurves())
                {
                    // The static defaults for new splines are copied into each curve's own flags,
                    // so later changes to the defaults do not reach these curves.
                    curve.isSplineNormalProjection = Curve.IsSplineNormalProjection;
                    curve.isSplineSnapNormalProjection = Curve.IsSplineSnapNormalProjection;
                }
                updateScrDataRequired = true;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>Each highlighted spline goes to the next projection: camera, normal, snap normal, and round.</summary>
            void mnuCycleHighlightedSplinesProjectionOption_Click(object sender, EventArgs e)
            {
                foreach (Curve curve in HighlightedSplineCurves())
                {
                    // The snap normal flag is tested first. A curve with both flags set goes back
                    // to camera projection with both cleared. Trace: neither set becomes normal,
                    // normal becomes snap normal with normal off, and snap normal becomes neither.
                    if (curve.isSplineSnapNormalProjection)
                    {
                        curve.isSplineNormalProjection = false;
                        curve.isSplineSnapNormalProjection = false;
                    }
                    else if (curve.isSplineNormalProjection)
                    {
                        curve.isSplineNormalProjection = false;
                        curve.isSplineSnapNormalProjection = true;
                    }
                    else
                    {
                        curve.isSplineNormalProjection = true;
                    }
                }
                // A projection change moves the projected points, so the screen data is rebuilt
                // before the next draw.
                updateScrDataRequired = true;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            #endregion
        }
    }
}
