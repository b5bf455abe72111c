/*
 * Draws the viewport's heads-up text overlay. The top line shows either the typed digit input or
 * the active tool with the held keys and mouse buttons. Near the bottom it shows a timed error
 * message or the last repeatable command. Below the top line, an optional block of scene counts
 * and manipulator, grid, stepping and snapping state is laid out in a horizontal or vertical style
 * chosen by menu items, followed by tool and navigation cues. Every item goes through
 * DrawHUDScreenText, and a running y value (topYPos, then newTop) grows by a scaled row height
 * after each row so the enabled sections stack one under another.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// topXPos is the start x of the top line, and topYPos is the start y of the middle block.
        /// The top line itself always uses the fixed y GetViewportScaledSize(2), not topYPos. Both
        /// are value parameters, so the changes made below stay local. The method reads
        /// modelDesigner, the main form's menus and bottom bar, and selectedPresentTarget. It
        /// writes strActiveTool, strActiveTool2, both stream-line flags, strOperationError_Bottom
        /// and GridSizeTextPos.
        /// </summary>
        private void RenderHUD(SpriteFont spriteFontUsed, int topXPos, int topYPos)
        {
            // Shift the top line right by a small scaled margin. Both top-line texts (input or
            // tool/keys) start from this x.
            topXPos += GetViewportScaledSize(2);


            // Both checks require the hide-on-navigating menu option, and either preview flag then
            // hides the main HUD. When hidden, the tool line, the bottom error or command line,
            // and the whole middle block are skipped. Only the digit input line can still appear.
            bool mainHUDHidden = false;
            if (modelDesigner.mainForm.mnuHideHUDOnViewportNavigating.Checked && modelDesigner.graphicWindow.PreviewInSelectedViewportEnabled)
            {
                mainHUDHidden = true; 
            }
            if (modelDesigner.graphicWindow.PreviewEnabledInInactiveViewport && modelDesigner.mainForm.mnuHideHUDOnViewportNavigating.Checked)
            {
                mainHUDHidden = true; 
            }


            // The top row holds either the digit input or the tool/key line, never both. This flag
            // records which one won so the tool line can be suppressed below.
            bool inputStringDisplayed = false; 
            // When renderInputStringAtCursor is set, this whole block is skipped and no input line
            // is drawn from here. The tool line then takes the top row.
            if (!renderInputStringAtCursor)
            {
                string strDigitInput = null; 
                // Guard against a missing input box before reading Text. Whitespace-only text is
                // treated the same as no input, so strDigitInput stays null.
                if (txtDigitInputBox != null)
                {
                    if (!string.IsNullOrWhiteSpace ( txtDigitInputBox.Text))
                    {
                        strDigitInput = txtDigitInputBox.Text; 
                    }
                }

                if (!string.IsNullOrWhiteSpace ( strDigitInput))
                {
                    // For example, the text "2.5" becomes "[ Input: 2.5 ]". It is drawn a further
                    // scaled 4 units to the right of the already shifted topXPos.
                    strDigitInput = "[ Input: " + strDigitInput + " ]"; 
                    topXPos += GetViewportScaledSize(4);
                    DrawHUDScreenText ( spriteFontUsed, topXPos, GetViewportScaledSize(2), HUDColor, strDigitInput ); 
                    inputStringDisplayed = true; 
                }
            }



            // Everything from here to the end of the error and last-command handling depends on
            // the main HUD not being hidden by viewport navigation previews.
            if (!mainHUDHidden)
            {
                // The tool/key summary shares the top row with the input line, so it is built and
                // drawn only when no input string was drawn above.
                if (!inputStringDisplayed)
                {
                    string strActiveToolName = string.Empty;

                    // Both tool display strings and their stream-line flags are stored in fields
                    // rather than locals, so they keep their values after this call. Only
                    // strActiveTool is used in this method.
                    strActiveTool = modelDesigner.GetActivatedToolDisplayString(true, out isViewportStreamLineTool);

                    strActiveTool2 = modelDesigner.GetActivatedToolDisplayString(false, out isViewportStreamLineTool2);


                    // The tool window receives the tool name whether or not the viewport display
                    // flag below is on.
                    UserToolWindowControl.SetActiveToolNameDisplay(strActiveTool);

                    // strActiveToolName starts empty and gets the tool name only when viewport
                    // display is enabled. Two spaces are then added to separate it from the key
                    // info, but only if it is not empty. With the flag off, the line begins
                    // directly with the braces.
                    if (this.ActiveToolNameViewportDisplayEnabled)
                    { 
                        strActiveToolName += strActiveTool;
                    }
                    if (strActiveToolName != string.Empty)
                    {
                        strActiveToolName += "  "; 
                    }


                    string strKeys = string.Empty;
                    // Concatenating onto string.Empty turns a null return into an empty string, so
                    // the later empty checks work either way.
                    strKeys += modelDesigner.mainForm.keyboardControler.GetPressedKeyInfoString();

                    string strMouseKeyCombo = string.Empty;
                    // The button names are appended with no separator. For example, left and right
                    // held together give "LMBRMB", and the block below turns that into " LMBRMB".
                    if (selectedPresentTarget.cursorClerk.mouseLeftBtnDown_XXX)
                    {
                        strMouseKeyCombo += "LMB";
                    }
                    if (selectedPresentTarget.cursorClerk.mouseMiddleBtnDown)
                    {
                        strMouseKeyCombo += "MMB";
                    }
                    if (selectedPresentTarget.cursorClerk.mouseRightBtnDown)
                    {
                        strMouseKeyCombo += "RMB";
                    }
                    if (selectedPresentTarget.cursorClerk.mouseX1BtnDown)
                    {
                        strMouseKeyCombo += "X1";
                    }
                    if (selectedPresentTarget.cursorClerk.mouseX2BtnDown)
                    {
                        strMouseKeyCombo += "X2";
                    }
                    // The leading space separates the button names from any keyboard text inside
                    // the braces. It is added only when at least one button is down.
                    if (strMouseKeyCombo != string.Empty)
                    {
                        strMouseKeyCombo = " " + strMouseKeyCombo;
                    }



                    // The braces appear only when a key or button is held. For example, tool
                    // "Move", keys "Ctrl" and the left button give "Move  { Ctrl LMB }".
                    if ((strKeys != string.Empty) || (strMouseKeyCombo != string.Empty))
                    {
                        strActiveToolName += "{ " + strKeys + strMouseKeyCombo + " }";
                    }

                    // The name of the executed shortcut operation is appended after " > ". This
                    // depends on the same viewport display flag as the tool name, so with the flag
                    // off, only the braces can appear.
                    if (executedShortcutOperation != null)
                    {
                        if (this.ActiveToolNameViewportDisplayEnabled)
                        {
                            strActiveToolName += " > " + executedShortcutOperation.toolName;
                        }
                    }

                    // Drawn at topXPos (not shifted by the input branch, since that branch
                    // excludes this one) in the key-state color. Color.FromArgb with one argument
                    // unpacks a 32-bit ARGB value. This call runs even when the assembled text is
                    // empty.
                    DrawHUDScreenText(spriteFontUsed, topXPos, GetViewportScaledSize(2), System.Drawing.Color.FromArgb ( clrKeyStates), strActiveToolName);
                }

                // A pending bottom error message takes the bottom area. The last-command line in
                // the else-if branch is shown only when no error text is pending.
                if (!string.IsNullOrWhiteSpace ( strOperationError_Bottom))
                {
                    int iHUDErrorXPos = GetViewportScaledSize(15);
                    // The y position is measured up from the render target's height. For a height
                    // of 600 and a scaled 15 of 15, the error sits at 600 - 45 = 555, two rows
                    // above the last-command line at 585.
                    int iHUDErrorYPos = this.selectedPresentTarget.renderTarget.Height - (3 * GetViewportScaledSize(15));


                    // Showing the error depends on the hotkey-prompt menu option, but the expiry
                    // check below runs either way, so a hidden error still times out.
                    if (modelDesigner.mainForm.mnuShowStreamLineToolHotkeyPrompt.Checked)
                    {
                        DrawHUDScreenText(spriteFontUsed, iHUDErrorXPos, iHUDErrorYPos, Color.Orange, strOperationError_Bottom);
                    }


                    // The age of the message is measured in milliseconds against the time stored
                    // when it was set. For example, a message set 3.2 seconds ago gives 3200,
                    // which is over 3000, so it is cleared. On the next call the last-command
                    // branch can run again. Expiry is only checked while the main HUD is shown.
                    DateTime now = DateTime.Now;
                    TimeSpan diff = now - strOperationErrorSetTime_Bottom;
                    Double dbSecs = diff.TotalMilliseconds;


                    if (dbSecs > 3000)
                    {
                        strOperationError_Bottom = null;
                    }


                }
                else if (this.IsCurrentPresentTargetSelected && this.ShowLastExecutedCommand)
                {
                    // The last-command line needs the current present target to be selected, the
                    // ShowLastExecutedCommand option, and at least one of the repeatable command
                    // or the last stream-line tool.
                    ITool t = lastRepeatableCommand;

                    if ((t != null) || (lastUsedStreamLineTool != null))
                    {
                        // One scaled row up from the bottom edge, which places it below where the
                        // error line would sit.
                        int iHUDLastCommandXPos = GetViewportScaledSize(15);
                        int iHUDLastCommandYPos = this.selectedPresentTarget.renderTarget.Height - (1 * GetViewportScaledSize(15));
                        string strPrompt = string.Empty;

                        // The stream-line tool comes first, then the command's short name. For
                        // example, tools "A" and "B" give " & A * B", and with only the command
                        // set the text is " * B".
                        if (lastUsedStreamLineTool!=null)
                        {
                            strPrompt = " & " + lastUsedStreamLineTool.toolName; 
                        }
                        if (t!=null)
                        {
                            strPrompt += " * " + t.GetToolShortName ();
                        }

                        if (strPrompt != string.Empty)
                        {
                            DrawHUDScreenText(spriteFontUsed, iHUDLastCommandXPos, iHUDLastCommandYPos, Color.FromArgb(clrLastExecutedCommand), strPrompt);
                        }

                    }
                }
            }


            // The middle block needs the Show HUD menu item and a visible main HUD. The brace
            // opened here closes at the end of the method, so the scene and state rows and the
            // tool cues below all depend on it.
            bool showMiddleSection = ((AnimationDesignForm)mainForm).mnuShowHUD.Checked && (!mainHUDHidden);
            if (showMiddleSection)
            {

            // hRowHPos is the left label column. hRowHColonPos is an extra scaled offset added to
            // some value columns so they clear longer labels.
            int hRowHPos = GetViewportScaledSize(2);
            int hRowHColonPos = GetViewportScaledSize(8);

            // The bottom bar's selection summary is reused here. When it is blank, nothing is
            // drawn and topYPos is not moved.
            string strSelectionInfo = ((AnimationDesignForm)mainForm).modellingControlBottomBar.SelectionInfoString;


                // ********************
                //  Top Selection Info
                // ********************
            if (!string.IsNullOrWhiteSpace(strSelectionInfo))
            {
            
                // A scaled gap is added before the line. Afterwards topYPos moves down by the
                // measured height of the drawn text, so both layouts below start under it.
                topYPos += GetViewportScaledSize(4);

                DrawHUDScreenText ( spriteFontUsed, hRowHPos, topYPos, HUDColor, strSelectionInfo );

                topYPos += spriteFontUsed.GetDisplayRect ( strSelectionInfo ).Height;

            }

            // newTop and verticalRowSpace are declared outside both layout branches because the
            // cue section at the end keeps stacking rows with them.
            int newTop = 0;
            int verticalRowSpace = 0;


            //    ***************************
            //    Horizontal HUD Orientation
            //    ***************************
            if (((AnimationDesignForm)mainForm).mnuHUDHorizontalStyle.Checked)
            {
                // These base sizes are in unscaled units. Each is multiplied by viewPortFontScale
                // and rounded to the nearest int by adding 0.5 before truncating, which holds for
                // positive scales.
                int defaultRowH = 15;
                int defaultRowHColon = 4;
                int iHudAuxInfoPos = 50;
                int iHudEditInfoPos = 125;
                int iHudManipDataPos = 200;
                // Worked with a scale of 1.5: row space (int)(22.5 + 0.5) = 23, the first-row
                // offset (int)(6 + 0.5) = 6, and the value columns 75, 188 and 300.
                verticalRowSpace = (int)(viewPortFontScale * defaultRowH + 0.5f);
                newTop = topYPos + (int)(viewPortFontScale * defaultRowHColon +0.5f);
                int iHudAuxInfoPosX = (int)(viewPortFontScale * iHudAuxInfoPos + 0.5f);
                int iHudEditInfoPosX = (int)(viewPortFontScale * iHudEditInfoPos + 0.5f);
                int iHudManipDataPosX = (int)(viewPortFontScale * iHudManipDataPos + 0.5f);


                // *******************************
                // Scene Info
                // *******************************
                if (((AnimationDesignForm)mainForm).mnuShowSceneInfo.Checked)
                {
                        // Column headers are drawn on one row: the scene totals go in the aux
                        // column and the selection counts in the edit column. Each following row
                        // puts a label at hRowHPos with its scene and selection values beside it.
                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudAuxInfoPosX,
                            newTop,
                            HUDColor,
                            "Scene ");

                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudEditInfoPosX,
                            newTop,
                            HUDColor,
                            "Selection ");

                        // Each row advances newTop by one scaled row, so later rows never reuse a
                        // y already drawn on.
                        newTop += verticalRowSpace;

                        DrawHUDScreenText(
                            spriteFontUsed,
                            hRowHPos,
                            newTop,
                            HUDColor,
                            "Objects ");

                        // Object and mesh values are pushed right by hRowHColonPos. The polygon,
                        // triangle, edge and vertex rows below use the bare column positions.
                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudAuxInfoPosX + hRowHColonPos,
                            newTop,
                            HUDColor,
                            modelDesigner.strObjectsScene);

                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudEditInfoPosX + hRowHColonPos,
                            newTop,
                            HUDColor,
                            modelDesigner.strObjectsSelection);


                        newTop += verticalRowSpace;
                    
                    // The Meshes row exists only in component object mode. Otherwise the rows
                    // below move up by one row.
                    if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.component)
                    {

                        DrawHUDScreenText(
                            spriteFontUsed,
                            hRowHPos,
                            newTop,
                            HUDColor,
                            "Meshes ");

                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudAuxInfoPosX + hRowHColonPos,
                            newTop,
                            HUDColor,
                            modelDesigner.strMeshesScene);

                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudEditInfoPosX + hRowHColonPos,
                            newTop,
                            HUDColor,
                            modelDesigner.strMeshesSelection);


                        newTop += verticalRowSpace;
                    }

                    // The NGons row appears only when the selection has n-gons. Its count goes in
                    // the selection column and has no scene value.
                    if (modelDesigner.NumNgonsSelection > 0)
                    {
                        DrawHUDScreenText(
                            spriteFontUsed,
                            hRowHPos,
                            newTop,
                            HUDColor,
                            "NGons ");

                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudEditInfoPosX,
                            newTop,
                            HUDColor,
                            modelDesigner.NumNgonsSelection.ToString());

                        newTop += verticalRowSpace;
                    }

                    
                        // The Polys, Tris, Edges and Verts rows are always drawn once scene info
                        // is enabled, each with a scene value and a selection value.
                        DrawHUDScreenText(
                            spriteFontUsed,
                            hRowHPos,
                            newTop,
                            HUDColor,
                            "Polys ");

                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudAuxInfoPosX,
                            newTop,
                            HUDColor,
                            modelDesigner.strPolygonsScene);

                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudEditInfoPosX,
                            newTop,
                            HUDColor,
                            modelDesigner.strPolygonsSelection);


                        newTop += verticalRowSpace;

                        DrawHUDScreenText(
                            spriteFontUsed,
                            hRowHPos,
                            newTop,
                            HUDColor,
                            "Tris ");

                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudAuxInfoPosX,
                            newTop,
                            HUDColor,
                            modelDesigner.strFacesScene);

                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudEditInfoPosX,
                            newTop,
                            HUDColor,
                            modelDesigner.strFacesSelection);


                        newTop += verticalRowSpace;

                        DrawHUDScreenText(
                            spriteFontUsed,
                            hRowHPos,
                            newTop,
                            HUDColor,
                            "Edges ");

                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudAuxInfoPosX,
                            newTop,
                            HUDColor,
                            modelDesigner.strEdgesScene);

                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudEditInfoPosX,
                            newTop,
                            HUDColor,
                            modelDesigner.strEdgesSelection);


                        newTop += verticalRowSpace;

                        DrawHUDScreenText(
                            spriteFontUsed,
                            hRowHPos,
                            newTop,
                            HUDColor,
                            "Verts ");


                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudAuxInfoPosX,
                            newTop,
                            HUDColor,
                            modelDesigner.strVerticesScene);

                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudEditInfoPosX,
                            newTop,
                            HUDColor,
                            modelDesigner.strVerticesSelection);


                        // Two advances close the scene block: one for the Verts row and one for a
                        // blank separator row before the next section.
                        newTop += verticalRowSpace;
                        newTop += verticalRowSpace;
                }


                // *******************************
                // View Size Info
                // *******************************
                if (((AnimationDesignForm)mainForm).mnuShowViewSize.Checked)
                {
                    // The selected target's view width and height go in the aux and edit columns,
                    // converted to unit strings. This horizontal layout passes true as the second
                    // argument.
                    SizeF szViewSizeFPS = this.selectedPresentTarget.GetViewSize ();

                    DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "View ");
                    DrawHUDScreenText(
                        spriteFontUsed,
                        iHudAuxInfoPosX,
                        newTop,
                        HUDColor,
                        My3DUtil.ConvertFloatValueToUnitString(szViewSizeFPS.Width, true));

                    DrawHUDScreenText(
                        spriteFontUsed,
                        iHudEditInfoPosX,
                        newTop,
                        HUDColor,
                        My3DUtil.ConvertFloatValueToUnitString(szViewSizeFPS.Height, true));

                    newTop += verticalRowSpace;
                    newTop += verticalRowSpace;
                }


                // *******************************
                // Grid Size
                // *******************************
                if (this.ShowGridSize)
                {
                    // A workplane reference size, when present, replaces the grid spacing row.
                    // Only one of the two rows is ever drawn.
                    ReferenceSizeF refWorkplaneSizeForHUD = selectedPresentTarget.refWorkplaneSize;
                    if(refWorkplaneSizeForHUD!=null)
                    {
                        DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "Workplane ");
                        DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, My3DUtil.ConvertFloatValueToUnitString(refWorkplaneSizeForHUD.w));
                        DrawHUDScreenText(spriteFontUsed, iHudEditInfoPosX, newTop, HUDColor, My3DUtil.ConvertFloatValueToUnitString(refWorkplaneSizeForHUD.h));

                        newTop += verticalRowSpace;
                    }

                    else
                    {
                        DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "Grid Size ");
                        
                        string strGridSizeStringHorc;
                        // gridSpaceH is cast to float and formatted with 4 as the second argument
                        // of the unit conversion.
                        strGridSizeStringHorc = My3DUtil.ConvertFloatValueToUnitString((float)gridSpaceH, 4);

                        // The position of the grid-size text is kept in the GridSizeTextPos field,
                        // so it outlives this call. It is set only on the branch that draws the
                        // grid size.
                        GridSizeTextPos.X = iHudAuxInfoPosX;
                        GridSizeTextPos.Y = newTop;
                        DrawHUDScreenText(
                            spriteFontUsed,
                            GridSizeTextPos.X,
                            GridSizeTextPos.Y,
                            HUDColor,
                            strGridSizeStringHorc);

                        newTop += verticalRowSpace;
                    }
                }


                // *******************************
                // Object Manipulation Data
                // *******************************
                //    Absolute Values
                if (((AnimationDesignForm)mainForm).mnuShowManipulationData.Checked)
                {
                    // Absolute X, Y and Z values from the bottom bar fill the three value columns
                    // on one row, each prefixed with its axis letter.
                    DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "Manipulator");
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, "X " + ((AnimationDesignForm)mainForm).modellingControlBottomBar.AbsXValueString);
                    DrawHUDScreenText(spriteFontUsed, iHudEditInfoPosX, newTop, HUDColor, "Y " + ((AnimationDesignForm)mainForm).modellingControlBottomBar.AbsYValueString);
                    DrawHUDScreenText(spriteFontUsed, iHudManipDataPosX, newTop, HUDColor, "Z " + ((AnimationDesignForm)mainForm).modellingControlBottomBar.AbsZValueString);

                    newTop += verticalRowSpace;
                }


                // *******************************
                // Scaling
                // *******************************
                if (((AnimationDesignForm)mainForm).mnuShowObjectScale.Checked)
                {
                    // String concatenation formats each scale component with its ToString. A null
                    // component would give just the axis letter.
                    DrawHUDScreenText(
                        spriteFontUsed, 
                        hRowHPos, 
                        newTop, 
                        HUDColor,
                        "Obj Scale");

                    DrawHUDScreenText(
                        spriteFontUsed, 
                        iHudAuxInfoPosX, 
                        newTop, 
                        HUDColor,
                        "X " + modelDesigner.objectScaleX);

                    DrawHUDScreenText(
                        spriteFontUsed, 
                        iHudEditInfoPosX, 
                        newTop, 
                        HUDColor,
                        "Y " + modelDesigner.objectScaleY);

                    DrawHUDScreenText(
                        spriteFontUsed, 
                        iHudManipDataPosX, 
                        newTop, 
                        HUDColor,
                        "Z " + modelDesigner.objectScaleZ);

                    newTop += verticalRowSpace;
                }


                // *******************************
                // State Info 
                // *******************************
                if (((AnimationDesignForm)mainForm).mnuShowManipulatorState.Checked)
                {

                    // The manipulator, orientation and pivot strings share one row, starting at
                    // the label column.
                    DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor,
                                      ((AnimationDesignForm)mainForm).modellingControlBottomBar.ManipulatorString);
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor,
                                      ((AnimationDesignForm)mainForm).modellingControlBottomBar.OrientationString);
                    DrawHUDScreenText(spriteFontUsed, iHudEditInfoPosX, newTop, HUDColor,
                                      ((AnimationDesignForm)mainForm).modellingControlBottomBar.PivotString);


                    newTop += verticalRowSpace;
                }


                // *******************************
                // Stepping
                // *******************************
                if (((AnimationDesignForm)mainForm).mnuShowSteppingState.Checked)
                {
                    // When the grid-interval text is present, it is joined to the stepping text
                    // with two spaces. For example, "Grid" and "1.0" give "Stepping  Grid  1.0".
                    // Otherwise only the stepping text follows the label.
                    string strSteppingGridSize = ((AnimationDesignForm)mainForm).modellingControlBottomBar.UsingGridIntervalForSteppingString;
                    if (!string.IsNullOrWhiteSpace(strSteppingGridSize))
                    {
                        strSteppingGridSize += "  " + ((AnimationDesignForm)mainForm).modellingControlBottomBar.SteppingString;
                    }
                    else
                    {
                        strSteppingGridSize = ((AnimationDesignForm)mainForm).modellingControlBottomBar.SteppingString;

                    }

                    DrawHUDScreenText(
                        spriteFontUsed,
                        hRowHPos,
                        newTop,
                        HUDColor,
                        "Stepping  " + strSteppingGridSize);


                    newTop += verticalRowSpace;
                }

                // *******************************
                // Snapping
                // *******************************
                if (((AnimationDesignForm)mainForm).mnuShowSnappingState.Checked)
                {
                    // The enabled state and the snapping description are packed into one row here.
                    // The vertical layout lists them on separate rows.
                    DrawHUDScreenText(
                        spriteFontUsed,
                        hRowHPos,
                        newTop,
                        HUDColor,
                        "Snapping  " + modelDesigner.snappingEnabledString+ "  " + modelDesigner.snappingString);
                        
                    newTop += verticalRowSpace;
                }


                // *******************************
                // Subdiv
                // *******************************
                if (((AnimationDesignForm)mainForm).mnuShowSubdLevel.Checked)
                {
                    // In this layout the subdivision row also needs the current present target to
                    // be selected. When it is not, no row is drawn and newTop does not move.
                    if (IsCurrentPresentTargetSelected)
                    {
                        DrawHUDScreenText(
                            spriteFontUsed,
                            hRowHPos,
                            newTop,
                            HUDColor,
                            "Subd ");
                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudAuxInfoPosX,
                            newTop,
                            HUDColor,
                            modelDesigner.SelectedObjectSubdLevel);

                        newTop += verticalRowSpace;
                    }
                }


                // *******************************
                // Isolate Op. State 
                // *******************************
                if (((AnimationDesignForm)mainForm).mnuShowIsolateOperationStatus.Checked)
                {
                    // The isolation status comes from sceneMiscInfo.GetISOString and is placed in
                    // the aux column.
                    DrawHUDScreenText(
                        spriteFontUsed,
                        hRowHPos,
                        newTop,
                        HUDColor,
                        "Isolation ");

                    DrawHUDScreenText(
                        spriteFontUsed,
                        iHudAuxInfoPosX,
                        newTop,
                        HUDColor,
                        modelDesigner.sceneMiscInfo.GetISOString());

                    newTop += verticalRowSpace;

                }


            }

            //    ***************************
            //    Vert HUD Orientation
            //    ***************************
            else
            {

                // The vertical layout uses a single value column. With a scale of 1.5,
                // iHudAuxInfoPosX is (int)(105 + 0.5) = 105, and the row space is 23 as in the
                // horizontal layout.
                int defaultRowH = 15;
                int defaultRowHColon = 4;
                int iHudAuxInfoPos = 70;

                verticalRowSpace = (int)(viewPortFontScale * defaultRowH + 0.5f);
                newTop = topYPos + (int)(viewPortFontScale * defaultRowHColon + 0.5f);
                int iHudAuxInfoPosX = (int)(viewPortFontScale * iHudAuxInfoPos + 0.5f);

                // Sub-item labels are indented by this scaled amount under their section heading
                // at hRowHPos.
                int iSubInfoOffset = GetViewportScaledSize(20);


                // *******************************
                // Scene Info
                // *******************************
                if (((AnimationDesignForm)mainForm).mnuShowSceneInfo.Checked)
                {

                    // In this layout, scene totals and selection counts are separate blocks. Each
                    // has a heading row followed by indented label/value rows, so the scene
                    // section uses at least twelve rows.
                    DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "Scene ");
                    newTop += verticalRowSpace;

                    DrawHUDScreenText(spriteFontUsed, iSubInfoOffset, newTop, HUDColor, "Objects ");
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX + hRowHColonPos, newTop, HUDColor,
                        modelDesigner.strObjectsScene);
                    // Meshes appear only in component mode, the same as in the horizontal layout.
                    newTop += verticalRowSpace;

                    if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.component)
                    {

                        DrawHUDScreenText(spriteFontUsed, iSubInfoOffset, newTop, HUDColor, "Meshes ");
                        DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX + hRowHColonPos, newTop, HUDColor,
                            modelDesigner.strMeshesScene);
                        newTop += verticalRowSpace;
                    }

                    DrawHUDScreenText(spriteFontUsed, iSubInfoOffset, newTop, HUDColor, "Polys ");
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, modelDesigner.strPolygonsScene);
                    newTop += verticalRowSpace;
                    DrawHUDScreenText(spriteFontUsed, iSubInfoOffset, newTop, HUDColor, "Tris ");
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, modelDesigner.strFacesScene);
                    newTop += verticalRowSpace;
                    DrawHUDScreenText(spriteFontUsed, iSubInfoOffset, newTop, HUDColor, "Edges ");
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, modelDesigner.strEdgesScene);
                    newTop += verticalRowSpace;
                    DrawHUDScreenText(spriteFontUsed, iSubInfoOffset, newTop, HUDColor, "Verts ");
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, modelDesigner.strVerticesScene);
                    newTop += verticalRowSpace;

                    // The selection block repeats the scene rows with the selection values and
                    // adds the optional NGons row.
                    DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "Selection ");
                    newTop += verticalRowSpace;
                    DrawHUDScreenText(spriteFontUsed, iSubInfoOffset, newTop, HUDColor, "Objects ");
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX + hRowHColonPos, newTop, HUDColor,
                        modelDesigner.strObjectsSelection);
                    newTop += verticalRowSpace;

                    
                    if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.component)
                    {

                        DrawHUDScreenText(spriteFontUsed, iSubInfoOffset, newTop, HUDColor, "Meshes ");

                        DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX + hRowHColonPos, newTop, HUDColor,
                            modelDesigner.strMeshesSelection);
                        newTop += verticalRowSpace;
                    }


                    // The NGons row appears only for a positive count, so the rows below shift up
                    // by one when there are none.
                    if (modelDesigner.NumNgonsSelection > 0)
                    {
                        DrawHUDScreenText(spriteFontUsed, iSubInfoOffset, newTop, HUDColor, "NGons ");
                        DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor,
                            modelDesigner.NumNgonsSelection.ToString ());
                        newTop += verticalRowSpace;
                    }


                    DrawHUDScreenText(spriteFontUsed, iSubInfoOffset, newTop, HUDColor, "Polys ");
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, modelDesigner.strPolygonsSelection);
                    newTop += verticalRowSpace;

                    DrawHUDScreenText(spriteFontUsed, iSubInfoOffset, newTop, HUDColor, "Tris ");
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, modelDesigner.strFacesSelection);
                    newTop += verticalRowSpace;

                    DrawHUDScreenText(spriteFontUsed, iSubInfoOffset, newTop, HUDColor, "Edges ");
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, modelDesigner.strEdgesSelection);
                    newTop += verticalRowSpace;

                    DrawHUDScreenText(spriteFontUsed, iSubInfoOffset, newTop, HUDColor, "Verts ");
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, modelDesigner.strVerticesSelection);
                    newTop += verticalRowSpace;

                    // Extra advance for a blank separator row after the selection block.
                    newTop += verticalRowSpace;
                }


                // *******************************
                // View Size Info
                // *******************************
                if (((AnimationDesignForm)mainForm).mnuShowViewSize.Checked)
                {
                    // Here the heading takes its own row and the width and height each take a row
                    // beneath it. The unit conversion is called without the extra argument used in
                    // the horizontal layout.
                    SizeF szViewSizeFPS = this.selectedPresentTarget.GetViewSize(); 

                    DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "View Size ");
                    newTop += verticalRowSpace;
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, My3DUtil.ConvertFloatValueToUnitString(szViewSizeFPS.Width));
                    newTop += verticalRowSpace;
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, My3DUtil.ConvertFloatValueToUnitString(szViewSizeFPS.Height));

                    newTop += verticalRowSpace;
                    newTop += verticalRowSpace;
                }


                // *******************************
                // Grid Size
                // *******************************
                if (this.ShowGridSize)
                {
                    // The workplane size is preferred over the grid spacing, the same as in the
                    // horizontal layout. Each value goes on its own row.
                    ReferenceSizeF refWorkplaneSizeForHUD = selectedPresentTarget.refWorkplaneSize;
                    if (refWorkplaneSizeForHUD != null)
                    {
                        DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "Workplane ");
                        newTop += verticalRowSpace;
                        DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, My3DUtil.ConvertFloatValueToUnitString(refWorkplaneSizeForHUD.w));
                        newTop += verticalRowSpace;
                        DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, My3DUtil.ConvertFloatValueToUnitString(refWorkplaneSizeForHUD.h));

                        newTop += verticalRowSpace;
                    }
                    
                    else
                    {
                        DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "Grid Size ");
                        newTop += verticalRowSpace;


                        string strGridSizeStringHorc;
                        strGridSizeStringHorc = My3DUtil.ConvertFloatValueToUnitString((float)gridSpaceH, 4);

                        // GridSizeTextPos is recorded at the row below the heading, where the
                        // grid-size value is actually drawn.
                        GridSizeTextPos.X = iHudAuxInfoPosX;
                        GridSizeTextPos.Y = newTop;
                        DrawHUDScreenText(
                            spriteFontUsed,
                            GridSizeTextPos.X,
                            GridSizeTextPos.Y,
                            HUDColor,
                            strGridSizeStringHorc);

                        newTop += verticalRowSpace;
                    }
                }


                // *******************************
                // Object Manipulation Data
                // *******************************
                //    Absolute Values
                if (((AnimationDesignForm)mainForm).mnuShowManipulationData.Checked)
                {
                    // The heading row is followed by one row each for X, Y and Z. That is four
                    // rows in total.
                    DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "Manipulator");
                    newTop += verticalRowSpace;
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, "X " +
                        ((AnimationDesignForm)mainForm).modellingControlBottomBar.AbsXValueString);
                    newTop += verticalRowSpace;
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, "Y " +
                        ((AnimationDesignForm)mainForm).modellingControlBottomBar.AbsYValueString);
                    newTop += verticalRowSpace;
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, "Z " +
                        ((AnimationDesignForm)mainForm).modellingControlBottomBar.AbsZValueString);

                    newTop += verticalRowSpace;
                }


                // *******************************
                // Scaling
                // *******************************
                if (((AnimationDesignForm)mainForm).mnuShowObjectScale.Checked)
                {
                    // The object scale is listed one axis per row under its heading, formatted by
                    // string concatenation.
                    DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "Obj Scale");
                    newTop += verticalRowSpace;

                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, "X " +
                        modelDesigner.objectScaleX);

                    newTop += verticalRowSpace;

                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, "Y " +
                        modelDesigner.objectScaleY);

                    newTop += verticalRowSpace;

                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, "Z " +
                        modelDesigner.objectScaleZ);

                    newTop += verticalRowSpace;
                }


                // *******************************
                // State Info 
                // *******************************
                if (((AnimationDesignForm)mainForm).mnuShowManipulatorState.Checked)
                {

                    // The manipulator string acts as the heading at the label column. Orientation
                    // and pivot follow on their own rows in the value column.
                    DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor,
                        ((AnimationDesignForm)mainForm).modellingControlBottomBar.ManipulatorString);
                    newTop += verticalRowSpace;

                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor,
                        ((AnimationDesignForm)mainForm).modellingControlBottomBar.OrientationString);
                    newTop += verticalRowSpace;

                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor,
                        ((AnimationDesignForm)mainForm).modellingControlBottomBar.PivotString);

                    newTop += verticalRowSpace;

                }


                // *******************************
                // Stepping
                // *******************************
               if (((AnimationDesignForm)mainForm).mnuShowSteppingState.Checked)
                {
                    // The stepping heading is followed by an optional grid-interval row and one
                    // row per stepping string.
                    DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "Stepping ");
                    newTop += verticalRowSpace;

                    // A blank grid-interval string gets no row, so the stepping strings move up to
                    // take its place.
                    string strSteppingGridSize = ((AnimationDesignForm)mainForm).modellingControlBottomBar.UsingGridIntervalForSteppingString;
                    if (!string.IsNullOrWhiteSpace(strSteppingGridSize))
                    {
                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudAuxInfoPosX,
                            newTop,
                            HUDColor,
                            strSteppingGridSize);

                        newTop += verticalRowSpace; 

                    }

                    // SteppingStrings is read as a non-generic ArrayList.
                    ArrayList steppingStrings = ((AnimationDesignForm)mainForm).modellingControlBottomBar.SteppingStrings;

                    // The foreach casts each element to string, so a non-string entry would throw
                    // InvalidCastException. A null entry is passed on to DrawHUDScreenText as is.
                    foreach (string aString in steppingStrings)
                    {
                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudAuxInfoPosX,
                            newTop,
                            HUDColor,
                            aString); 

                        newTop += verticalRowSpace; 

                    }
                        

                    // The list is cleared on the object returned by SteppingStrings once drawing
                    // is done. Calling Clear inside the loop would make the enumerator throw on
                    // its next step.
                    steppingStrings.Clear(); 


                }


                // *******************************
                // Snapping
                // *******************************
               if (((AnimationDesignForm)mainForm).mnuShowSnappingState.Checked)
                {
                    // The enabled state gets a row only when it is not blank. Each entry of
                    // snappingStrings then takes its own row.
                    DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "Snapping ");
                    newTop += verticalRowSpace;

                    if (!string.IsNullOrWhiteSpace ( modelDesigner.snappingEnabledString))
                    {
                        DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor, modelDesigner.snappingEnabledString);
                        newTop += verticalRowSpace; 

                    }

                    // snappingStrings must not be null here, because foreach over a null
                    // collection throws NullReferenceException.
                    foreach (string aString in modelDesigner.snappingStrings)
                    {
                        DrawHUDScreenText(
                            spriteFontUsed,
                            iHudAuxInfoPosX,
                            newTop,
                            HUDColor,
                            aString);

                        newTop += verticalRowSpace;

                    }
                }


                // *******************************
                // Subdiv
                // *******************************
                if (((AnimationDesignForm)mainForm).mnuShowSubdLevel.Checked)
                {
                    // Unlike the horizontal layout, this subdivision row does not check whether
                    // the current present target is selected.
                    DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "Subd ");
                    newTop += verticalRowSpace;
                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor,
                        modelDesigner.SelectedObjectSubdLevel);
                    newTop += verticalRowSpace;
                }


                // *******************************
                // Isolate Op. State 
                // *******************************
                if (((AnimationDesignForm)mainForm).mnuShowIsolateOperationStatus.Checked)
                {
                    DrawHUDScreenText(spriteFontUsed, hRowHPos, newTop, HUDColor, "Isolation ");
                    newTop += verticalRowSpace;

                    DrawHUDScreenText(spriteFontUsed, iHudAuxInfoPosX, newTop, HUDColor,
                        modelDesigner.sceneMiscInfo.GetISOString());
                    newTop += verticalRowSpace;
                }

            }

            
            // clrHUD holds HUDColor for the cue lines below, while key-related cues use the
            // clrKeyStates color.
            Color clrHUD = HUDColor;


            // One blank row separates the stats block from the tool cues.
            newTop += verticalRowSpace;

            // Only null skips this line. An empty string is still drawn and still uses up a row.
            string strToolCueForHUD = modelDesigner.GetInSplineModifyModeToolsInfoString();

            if (strToolCueForHUD != null)
            {
                DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), newTop, Color.FromArgb(clrKeyStates), strToolCueForHUD);
                newTop += verticalRowSpace;
            }


            // The activated-tool cues need their own menu item. The spline-modify line above does
            // not depend on it.
            if (((AnimationDesignForm)mainForm).mnuShowActivatedToolCueInfo.Checked)
            {

                // ****************************
                // Navigating View
                // ****************************
                if (viewNavigateType != AbstractGraphicWindow.ViewNavigateType.none)
                {
                    // The branch is chosen by this window's viewNavigateType, but the label uses
                    // the selected target's navigate type, which can differ.
                    AbstractGraphicWindow.ViewNavigateType viewNavTypeFinal = selectedPresentTarget.viewNavigateType;

                    // In 2D pan-zoom mode, free navigation is reported as freeRotateReset, so the
                    // label matches the reset hint shown below.
                    if ( selectedPresentTarget.Is2DPanZoom)
                    {
                        if (viewNavTypeFinal == AbstractGraphicWindow.ViewNavigateType.free)
                        {
                            viewNavTypeFinal = AbstractGraphicWindow.ViewNavigateType.freeRotateReset; 
                        }
                    }


                    // The label is built from the enum name. For example, a 2D target navigating
                    // freely gives "2D freeRotateReset View", and a 3D pan gives "pan View".
                    string strViewNavTypeOpCueText = (selectedPresentTarget.Is2DPanZoom ? "2D " : String.Empty) +  viewNavTypeFinal.ToString() + " View";
                    DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), newTop, clrHUD, strViewNavTypeOpCueText);
                    newTop += verticalRowSpace;


                    // When navigation is hijacked, only the label is shown and no Shift hint
                    // follows.
                    if (!viewNavigationHijacked)
                    {
                        // Pan and zoom share one hint, whose wording depends on whether the target
                        // is in 2D pan-zoom mode.
                        if ((viewNavigateType == AbstractGraphicWindow.ViewNavigateType.pan) || (viewNavigateType == AbstractGraphicWindow.ViewNavigateType.zoom))
                        {
                            if (selectedPresentTarget.Is2DPanZoom)
                            {
                                DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), newTop, clrHUD, "Reset 2D view<>Tap Shift");
                            }
                            else
                            {
                                DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), newTop, clrHUD, "Best fit view<>Tap Shift");
                            }
                        }
                        else if ((viewNavigateType == AbstractGraphicWindow.ViewNavigateType.free) || (viewNavigateType == AbstractGraphicWindow.ViewNavigateType.freeRotateReset))
                        {
                            // The rotate-snap shortcut is checked first. The view-type-maintained
                            // shortcut's hint appears only when the first is disabled, and with
                            // both disabled no hint is drawn.
                            if (this.shortCutViewSnapOnRotatingOp.enabled)
                            {
                                if (selectedPresentTarget.Is2DPanZoom)
                                {
                                    DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), newTop, clrHUD, "Reset 2D view angle<>Tap Shift");
                                }
                                else
                                {
                                    DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), newTop, clrHUD, "Persp/Ortho view<>Tap Shift");
                                }
                            }
                            else if (this.shortCutViewSnapOnRotatingViewTypeMaintainedOp.enabled)
                            {
                                // This hint is the same for 2D and 3D targets.
                                DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), newTop, clrHUD, "Snap view direction<>Tap Shift");
                            }

                        }
                    }
                }

                // ******************************
                // Standard Tool HUD Cue
                // ******************************
                else
                {
                    // The first line comes back through the out parameter and the extra lines as
                    // the return value. Either one may be blank or missing.
                    string strToolActivationInfoFirstLine;
                    string[] toolInfoSecondLines = modelDesigner.GetActivatedToolInfoString(out strToolActivationInfoFirstLine);

                    // The first line uses the key-state color. The following lines use the plain
                    // HUD color.
                    if (!string.IsNullOrWhiteSpace(strToolActivationInfoFirstLine))
                    {
                        DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), newTop, Color.FromArgb(clrKeyStates), strToolActivationInfoFirstLine);
                        newTop += verticalRowSpace;
                    }

                    // Blank entries are skipped without using a row. The numeric-input hint below
                    // is shown only when this array has entries.
                    if ((toolInfoSecondLines != null) && (toolInfoSecondLines.Length > 0))
                    {
                        foreach (string aLine in toolInfoSecondLines)
                        {
                            if (!string.IsNullOrWhiteSpace(aLine))
                            {
                                DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), newTop, clrHUD, aLine);
                                newTop += verticalRowSpace;
                            }
                        }

                        // The "Apply num input" hint needs a live input box with non-blank text,
                        // the same test as the top-line input display.
                        if (txtDigitInputBox != null)
                        {
                            if (!string.IsNullOrWhiteSpace(txtDigitInputBox.Text))
                            {
                                DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), newTop, clrHUD, "Apply num input<>Enter");
                                newTop += verticalRowSpace;
                            }
                        }
                    }
                }



                // The path-selection cue is drawn after whichever branch ran above, in the
                // key-state color, whenever StrPathSelect is not null.
                string strToolPathCueForHUD = modelDesigner.StrPathSelect;

                if (strToolPathCueForHUD != null)
                {
                    DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), newTop, Color.FromArgb(clrKeyStates), strToolPathCueForHUD);
                    newTop += verticalRowSpace;
                }
            }
    
            } // if show Main HUD




        } //  private void RenderHUD(SpriteFont spriteFontUsed, int topXPos, int topYPos)
    }
}
