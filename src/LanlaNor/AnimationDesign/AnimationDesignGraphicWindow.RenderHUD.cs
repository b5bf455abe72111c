/*
 * Draws the viewport's text HUD for one frame on top of the rendered scene, all through
 * DrawHUDScreenText, with sizes scaled by the viewport font scale. RenderHUD fills four areas in
 * order: a top line with typed numeric input or the active tool, held keys and mouse buttons; a
 * bottom line with a timed operation error or the last repeatable command; a left statistics
 * panel, where each section is switched by an AnimationDesignForm menu item and laid out either in
 * columns or in stacked rows; and trailing hint lines for view navigation, the activated tool and
 * path selection. Layout uses a running y position that advances one scaled row per drawn line, so
 * the order of sections fixes where each one appears. Besides drawing, it writes state: the
 * active-tool fields and tool window label, GridSizeTextPos, the expiry of
 * strOperationError_Bottom, and the stepping string list, which it clears. When the
 * hide-on-navigating option is active during a preview, only the numeric input line is drawn.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.IsolatedStorage;
using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// topXPos only moves the top status line, while topYPos is where the left statistics panel
        /// starts. All positions are screen pixels of the render target, scaled through
        /// GetViewportScaledSize or multiplied by viewPortFontScale.
        /// </summary>
        void RenderHUD(SpriteFont spriteFontUsed, int topXPos, int topYPos)
        {
            // Indents the top line by a small scaled margin before anything is drawn on it.
            topXPos += GetViewportScaledSize(2);

            // bHideHUD becomes true only when the hide-on-navigating menu item is checked and at
            // least one of the two preview flags is set. The two ifs together amount to checked &&
            // (PreviewInSelectedViewportEnabled || PreviewEnabledInInactiveViewport). When true,
            // everything after the digit-input line is skipped.
            bool bHideHUD = false;
            if (modelDesigner.mainForm.mnuHideHUDOnViewportNavigating.Checked == true)
            {
                if (modelDesigner.graphicWindow.PreviewInSelectedViewportEnabled)
                {
                    bHideHUD = true;
                }
            }
            if (modelDesigner.graphicWindow.PreviewEnabledInInactiveViewport)
            {
                if (modelDesigner.mainForm.mnuHideHUDOnViewportNavigating.Checked == true)
                {
                    bHideHUD = true;
                }
            }

            // Records whether numeric input took the top line. Both the input line and the
            // tool/key status string are drawn at y = scaled 2, so when input is shown the status
            // string is not built or drawn.
            bool keyBufferIsRendered = false;

            // When renderInputStringAtCursor is set, the typed digits are not drawn on the top
            // line here, which leaves the top line to the status string.
            if (!this.renderInputStringAtCursor)
            {
                string strKeybardInput = null;
                // txtDigitInputBox may be null, and a whitespace-only text counts as no input.
                if (txtDigitInputBox != null)
                {
                    if (!String.IsNullOrWhiteSpace(txtDigitInputBox.Text))
                        strKeybardInput = txtDigitInputBox.Text;
                }

                if (!String.IsNullOrWhiteSpace(strKeybardInput))
                {
                    strKeybardInput = "[ Input: " + strKeybardInput + " ]";
                    // This draw happens before the bHideHUD check, so typed numeric input stays
                    // visible even while the rest of the HUD is hidden. The extra scaled 4 added
                    // to topXPos only affects this line, because the status line that also reads
                    // topXPos is skipped once input is shown.
                    topXPos += GetViewportScaledSize(4); DrawHUDScreenText(spriteFontUsed, topXPos, GetViewportScaledSize(2), HUDColor, strKeybardInput);
                    keyBufferIsRendered = true;
                }
            }

            if (!bHideHUD)
            {
                // Builds one top-line string of the form "tool  { keys mouse } > shortcut", where
                // each part is optional and an empty result is still passed to the draw call.
                if (keyBufferIsRendered == false)
                {
                    string strActiveToolDisplay = string.Empty;

                    // Both display strings and their stream-line flags are refreshed into fields
                    // every frame, and the first is pushed to the tool window control. They stay
                    // current only while the HUD is not hidden and no digit input occupies the top
                    // line.
                    strActiveTool = modelDesigner.GetActivatedToolDisplayString(true, out isViewportStreamLineTool);
                    strActiveTool2 = modelDesigner.GetActivatedToolDisplayString(false, out isViewportStreamLineTool2);
                    UserToolWindowControl.SetActiveToolNameDisplay(strActiveTool);

                    // With the name display disabled, the top line still carries key and mouse
                    // state but neither a tool name nor the shortcut suffix.
                    if (this.ActiveToolNameViewportDisplayEnabled)
                    {
                        // Edit > Preference: the tool name goes beside the manipulator's pivot instead of the top line.
                        if (ActiveToolNameViewportDisplayNearPivot)
                        {
                            // M41, M42 and M43 are the translation row of the transform, that is
                            // the manipulator's world position. It is projected to screen space
                            // and the name is offset down and right by scaled 16 pixels.
                            Matrix manipulator = modelDesigner.transformManager.MatTransform;
                            Vector2 pivot = CurrentPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(manipulator.M41, manipulator.M42, manipulator.M43));
                            DrawHUDScreenText(spriteFontUsed, (int)pivot.X + GetViewportScaledSize(16), (int)pivot.Y + GetViewportScaledSize(16), Color.FromArgb(this.clrKeyStates), strActiveTool);
                        }
                        else
                        {
                            strActiveToolDisplay += strActiveTool;
                        }
                    }

                    // The two-space gap only follows a non-empty tool name, so the key block
                    // starts flush left when no name is shown on the top line.
                    if (strActiveToolDisplay != string.Empty)
                        strActiveToolDisplay += "  ";

                    string strKeyStates = string.Empty;
                    // The cast requires mainForm to be an AnimationDesignForm; any other form type
                    // throws InvalidCastException here and at every later cast in this method.
                    strKeyStates += ((AnimationDesignForm)this.mainForm).keyboardControler.GetPressedKeyInfoString();

                    // Mouse button names are appended without separators in the fixed order LMB,
                    // MMB, RMB, X1, X2. For example, left and right held together give "LMBRMB".
                    string strMBs = string.Empty;

                    if (selectedPresentTarget.cursorClerk.mouseLeftBtnDown)
                    {
                        strMBs += "LMB";
                    }
                    if (selectedPresentTarget.cursorClerk.mouseMiddleBtnDown)
                    {
                        strMBs += "MMB";
                    }
                    if (selectedPresentTarget.cursorClerk.mouseRightBtnDown)
                    {
                        strMBs += "RMB";
                    }
                    if (selectedPresentTarget.cursorClerk.mouseX1BtnDown)
                    {
                        strMBs += "X1";
                    }
                    if (selectedPresentTarget.cursorClerk.mouseX2BtnDown)
                    {
                        strMBs += "X2";
                    }

                    // The leading space separates the buttons from any key text. With no keys and
                    // only the left button down, the block reads "{  LMB }", with two spaces after
                    // the brace.
                    if (strMBs != string.Empty)
                        strMBs = " " + strMBs;

                    // The braces appear only when at least one key or mouse button is reported as
                    // held.
                    if (strKeyStates != string.Empty || strMBs != string.Empty)
                    {
                        strActiveToolDisplay = strActiveToolDisplay + "{ " + strKeyStates + strMBs + " }";
                    }

                    // The shortcut's toolName is appended after ">" even when the tool name itself
                    // was sent to the pivot, in which case the top line may begin with " > ".
                    if (this.executedShortcutOperation != null && this.ActiveToolNameViewportDisplayEnabled)
                    {
                        strActiveToolDisplay += " > " + this.executedShortcutOperation.toolName;
                    }

                    // Uses topXPos with the initial scaled 2 indent but without the extra 4 that
                    // only the input line adds.
                    DrawHUDScreenText(spriteFontUsed, topXPos, GetViewportScaledSize(2), Color.FromArgb(this.clrKeyStates), strActiveToolDisplay);
                }

                // The bottom area shows either a pending operation error or the last-command line,
                // never both, and the error takes precedence until it is cleared.
                if (!String.IsNullOrWhiteSpace(strOperationError_Bottom))
                {
                    // The error sits three scaled rows above the bottom edge. For example, if
                    // GetViewportScaledSize(15) returns 15 and the render target is 600 high, it
                    // is drawn at y = 600 - 45 = 555.
                    int bottomXPos = GetViewportScaledSize(15); int bottomYPos = selectedPresentTarget.renderTarget.Height - 3 * GetViewportScaledSize(15);
                    // The menu check only controls drawing; the timeout below still runs. So an
                    // error set while the prompt option is off still suppresses the last-command
                    // line until it expires.
                    if (modelDesigner.mainForm.mnuShowStreamLineToolHotkeyPrompt.Checked)
                    {
                        DrawHUDScreenText(spriteFontUsed, bottomXPos, bottomYPos, Color.Orange, strOperationError_Bottom);
                    }

                    // Clears the message once more than 3000 ms have passed since
                    // strOperationErrorSetTime_Bottom. Because the draw comes first, the message
                    // is still shown in the frame where it expires, and while the HUD is hidden
                    // this check does not run at all.
                    if ((DateTime.Now - strOperationErrorSetTime_Bottom).TotalMilliseconds > 3000.0f)
                    {
                        strOperationError_Bottom = null;
                    }
                }
                else
                {
                    // Only the selected viewport shows the last-command line, one scaled 15-pixel
                    // row above the bottom edge of the selected target's render target.
                    if (IsCurrentPresentTargetSelected && this.ShowLastExecutedCommand)
                    {
                        // The line is " & " plus the stream-line tool name, then " * " plus the
                        // repeatable command's short name, each present only when its source is
                        // non-null. For example, with both present it reads " & A * B".
                        ITool iT = lastRepeatableCommand;
                        if (iT != null || lastUsedStreamLineTool != null)
                        {
                            int bottomXPos = GetViewportScaledSize(15); int bottomYPos = selectedPresentTarget.renderTarget.Height - GetViewportScaledSize(15);
                            string strLastCmdRepeat = string.Empty;

                            if (lastUsedStreamLineTool != null)
                            {
                                strLastCmdRepeat = " & " + lastUsedStreamLineTool.toolName;
                            }

                            if (iT != null)
                            {
                                strLastCmdRepeat += " * " + iT.GetToolShortName();
                            }

                            if (strLastCmdRepeat != String.Empty)
                            {
                                DrawHUDScreenText(spriteFontUsed, bottomXPos, bottomYPos, Color.FromArgb(this.clrLastExecutedCommand), strLastCmdRepeat);
                            }
                        }
                    }
                }
            }

            // The statistics panel needs the Show HUD menu item and no navigation-preview hiding.
            // Unlike the top line, it is drawn even when digit input is shown.
            if (((AnimationDesignForm)mainForm).mnuShowHUD.Checked && !bHideHUD)
            {
                // dx is the left margin for row labels. dy is used as a horizontal offset that
                // pushes the Objects and Meshes values scaled 8 pixels further right than the
                // other values.
                int dx = GetViewportScaledSize(2); int dy = GetViewportScaledSize(8);

                // The selection info line is only drawn, and topYPos only advanced by scaled 4,
                // when the string is non-blank.
                string mTempString = ((AnimationDesignForm)mainForm).modellingControlBottomBar.SelectionInfoString;

                if (!String.IsNullOrWhiteSpace(mTempString))
                {
                    topYPos += GetViewportScaledSize(4); DrawHUDScreenText(spriteFontUsed, dx, topYPos, HUDColor, mTempString);
                }

                int textYPos = topYPos;
                // The panel starts below the selection line by the height GetDisplayRect reports
                // for that string, and this height is added whether or not the line was drawn.
                textYPos = textYPos + spriteFontUsed.GetDisplayRect(mTempString).Height;

                int hudYPos = 0;
                int hudYPos1 = 0;

                // Horizontal style puts Scene and Selection values side by side in columns, while
                // the other style stacks every value on its own indented row under a label row.
                if (((AnimationDesignForm)mainForm).mnuHUDHorizontalStyle.Checked)
                {
                    // Base sizes are in unscaled pixels. Each is multiplied by viewPortFontScale
                    // and rounded by adding 0.5 before truncation; for example, a scale of 1.5
                    // gives a row height of (int)(22.5 + 0.5) = 23, a gap of 6, and columns at 75,
                    // 188 and 300.
                    int fontHeight = 15;
                    int yspace = 4;

                    int hudXPos0 = 50;
                    int hudXPos1 = 125;
                    int hudXPos2 = 200;

                    topYPos = textYPos;

                    // hudYPos1 is the row step: every drawn row advances hudYPos by it, and it is
                    // reused after both style branches for the hint lines.
                    hudYPos1 = (int)((viewPortFontScale * fontHeight) + 0.5f);

                    topYPos += (int)((viewPortFontScale * yspace) + 0.5f);
                    hudYPos = topYPos;

                    int hudXPosition0 = (int)((viewPortFontScale * hudXPos0) + 0.5f);
                    int hudXPosition1 = (int)((viewPortFontScale * hudXPos1) + 0.5f);
                    int hudXPosition2 = (int)((viewPortFontScale * hudXPos2) + 0.5f);

                    // The header row names the two columns; each row below shows the scene count
                    // in column 0 and the selection count in column 1.
                    if (((AnimationDesignForm)mainForm).mnuShowSceneInfo.Checked)
                    {
                        DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, "Scene "); DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Selection ");
                        hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Objects "); DrawHUDScreenText(spriteFontUsed, hudXPosition0 + dy, hudYPos, HUDColor, modelDesigner.strObjectsScene); DrawHUDScreenText(spriteFontUsed, hudXPosition1 + dy, hudYPos, HUDColor, modelDesigner.strObjectsSelection);
                        hudYPos += hudYPos1;

                        // Mesh counts appear only in component object mode, so the rows below move
                        // up by one row in other modes.
                        if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.component)
                        {
                            DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Meshes "); DrawHUDScreenText(spriteFontUsed, hudXPosition0 + dy, hudYPos, HUDColor, modelDesigner.strMeshesScene); DrawHUDScreenText(spriteFontUsed, hudXPosition1 + dy, hudYPos, HUDColor, modelDesigner.strMeshesSelection);
                            hudYPos += hudYPos1;
                        }

                        // NGons has no scene count; it shows only when the selection contains any,
                        // with the count in column 1 and no dy offset.
                        if (modelDesigner.NumNgonsSelection > 0)
                        {
                            DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "NGons "); DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, modelDesigner.NumNgonsSelection.ToString());
                            hudYPos += hudYPos1;
                        }

                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Polys "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.strPolygonsScene); DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, modelDesigner.strPolygonsSelection);
                        hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Tris "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.strFacesScene); DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, modelDesigner.strFacesSelection);
                        hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Edges "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.strEdgesScene); DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, modelDesigner.strEdgesSelection);
                        hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Verts "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.strVerticesScene); DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, modelDesigner.strVerticesSelection);
                        hudYPos += hudYPos1;
                        // The second step leaves a blank row separating the scene block from the
                        // sections that follow.
                        hudYPos += hudYPos1;
                    }

                    if (((AnimationDesignForm)mainForm).mnuShowViewSize.Checked)
                    {
                        // The selected viewport's view width and height go into columns 0 and 1,
                        // followed by a blank row.
                        SizeF renderTargetXYSize = selectedPresentTarget.GetViewSize();

                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "View "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, My3DUtil.ConvertFloatValueToUnitString(renderTargetXYSize.Width, true)); DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, My3DUtil.ConvertFloatValueToUnitString(renderTargetXYSize.Height, true));
                        hudYPos += hudYPos1;
                        hudYPos += hudYPos1;
                    }

                    // When the selected viewport has a workplane reference size, its width and
                    // height replace the grid size row.
                    if (ShowGridSize)
                    {
                        // Read once into a local, so the null test and the w and h reads refer to
                        // the same object.
                        ReferenceSizeF refSize = selectedPresentTarget.refWorkplaneSize;
                        if (refSize != null)
                        {
                            DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Workplane "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, My3DUtil.ConvertFloatValueToUnitString(refSize.w)); DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, My3DUtil.ConvertFloatValueToUnitString(refSize.h));
                            hudYPos += hudYPos1;
                        }
                        else
                        {
                            DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Grid Size ");
                            // GridSizeTextPos is overwritten with the position of the grid value,
                            // so it holds the last frame in which this row was drawn; in this
                            // style that is column 0 on the label's row.
                            string displayString = My3DUtil.ConvertFloatValueToUnitString((float)gridSpaceH, 4); GridSizeTextPos.X = hudXPosition0; GridSizeTextPos.Y = hudYPos; DrawHUDScreenText(spriteFontUsed, GridSizeTextPos.X, GridSizeTextPos.Y, HUDColor, displayString);
                            hudYPos += hudYPos1;
                        }
                    }

                    // Manipulator position strings come preformatted from the bottom bar and fill
                    // the three columns as X, Y and Z.
                    if (((AnimationDesignForm)mainForm).mnuShowManipulationData.Checked)
                    {
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Manipulator"); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, "X " + ((AnimationDesignForm)mainForm).modellingControlBottomBar.AbsXValueString); DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Y " + ((AnimationDesignForm)mainForm).modellingControlBottomBar.AbsYValueString); DrawHUDScreenText(spriteFontUsed, hudXPosition2, hudYPos, HUDColor, "Z " + ((AnimationDesignForm)mainForm).modellingControlBottomBar.AbsZValueString);
                        hudYPos += hudYPos1;
                    }

                    if (((AnimationDesignForm)mainForm).mnuShowObjectScale.Checked)
                    {
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Obj Scale"); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, "X " + modelDesigner.objectScaleX); DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Y " + modelDesigner.objectScaleY); DrawHUDScreenText(spriteFontUsed, hudXPosition2, hudYPos, HUDColor, "Z " + modelDesigner.objectScaleZ);
                        hudYPos += hudYPos1;
                    }

                    if (((AnimationDesignForm)mainForm).mnuShowManipulatorState.Checked)
                    {
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, ((AnimationDesignForm)mainForm).modellingControlBottomBar.ManipulatorString); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, ((AnimationDesignForm)mainForm).modellingControlBottomBar.OrientationString); DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, ((AnimationDesignForm)mainForm).modellingControlBottomBar.PivotString);
                        hudYPos += hudYPos1;
                    }

                    // When the grid-interval flag is non-blank, it is shown two spaces before the
                    // single SteppingString; otherwise only SteppingString follows the label.
                    if (((AnimationDesignForm)mainForm).mnuShowSteppingState.Checked)
                    {
                        string strStepFlag = ((AnimationDesignForm)mainForm).modellingControlBottomBar.UsingGridIntervalForSteppingString;


                        if (!String.IsNullOrWhiteSpace(strStepFlag))
                        {
                            strStepFlag = strStepFlag + "  " + ((AnimationDesignForm)mainForm).modellingControlBottomBar.SteppingString;
                        }
                        else
                        {
                            strStepFlag = ((AnimationDesignForm)mainForm).modellingControlBottomBar.SteppingString;
                        }

                        // Label and values share one row at dx in this style, so the stepping text
                        // is not column-aligned.
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Stepping  " + strStepFlag);
                        hudYPos += hudYPos1;
                    }

                    if (((AnimationDesignForm)mainForm).mnuShowSnappingState.Checked)
                    {
                        // The enabled flag and the settings string are joined on one row with two
                        // spaces; either may be empty.
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Snapping  " + modelDesigner.snappingEnabledString + "  " + modelDesigner.snappingString);
                        hudYPos += hudYPos1;
                    }

                    // The subdivision level of the selected object and the isolation status each
                    // take one row, with the label at dx and the value in column 0.
                    if (((AnimationDesignForm)mainForm).mnuShowSubdLevel.Checked)
                    {
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Subd "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.SelectedObjectSubdLevel);
                        hudYPos += hudYPos1;
                    }

                    if (((AnimationDesignForm)mainForm).mnuShowIsolateOperationStatus.Checked)
                    {
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Isolation "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.sceneMiscInfo.GetISOString());
                        hudYPos += hudYPos1;
                    }
                }
                else
                {
                    // Vertical style: labels sit at dx, values are indented at scaled 20
                    // (hudXPosition1), and scene/selection counts sit at scale times 70. For
                    // example, with a scale of 2 the count column is at (int)(140 + 0.5) = 140,
                    // plus dy for Objects and Meshes.
                    int fontHeight = 15;

                    int yspace = 4;
                    int hudXPos0 = 70;

                    topYPos = textYPos;

                    hudYPos1 = (int)((viewPortFontScale * fontHeight) + 0.5f);

                    topYPos += (int)((viewPortFontScale * yspace) + 0.5f);
                    hudYPos = topYPos;

                    int hudXPosition0 = (int)((viewPortFontScale * hudXPos0) + 0.5f);
                    int hudXPosition1 = GetViewportScaledSize(20);

                    // Scene and Selection each get a heading row followed by one row per count, so
                    // the block is taller but only one value column wide.
                    if (((AnimationDesignForm)mainForm).mnuShowSceneInfo.Checked)
                    {
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Scene ");
                        hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Objects "); DrawHUDScreenText(spriteFontUsed, hudXPosition0 + dy, hudYPos, HUDColor, modelDesigner.strObjectsScene);
                        hudYPos += hudYPos1;

                        if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.component)
                        {
                            DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Meshes "); DrawHUDScreenText(spriteFontUsed, hudXPosition0 + dy, hudYPos, HUDColor, modelDesigner.strMeshesScene);
                            hudYPos += hudYPos1;
                        }

                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Polys "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.strPolygonsScene);
                        hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Tris "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.strFacesScene);
                        hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Edges "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.strEdgesScene);
                        hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Verts "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.strVerticesScene);
                        hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Selection ");
                        hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Objects "); DrawHUDScreenText(spriteFontUsed, hudXPosition0 + dy, hudYPos, HUDColor, modelDesigner.strObjectsSelection);
                        hudYPos += hudYPos1;

                        if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.component)
                        {
                            DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Meshes "); DrawHUDScreenText(spriteFontUsed, hudXPosition0 + dy, hudYPos, HUDColor, modelDesigner.strMeshesSelection);
                            hudYPos += hudYPos1;
                        }

                        // As in the horizontal style, NGons appear only in the selection block and
                        // only when the count is positive.
                        if (modelDesigner.NumNgonsSelection > 0)
                        {
                            DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "NGons "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.NumNgonsSelection.ToString());
                            hudYPos += hudYPos1;
                        }

                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Polys "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.strPolygonsSelection);
                        hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Tris "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.strFacesSelection);
                        hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Edges "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.strEdgesSelection);
                        hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Verts "); DrawHUDScreenText(spriteFontUsed, hudXPosition0, hudYPos, HUDColor, modelDesigner.strVerticesSelection);
                        hudYPos += hudYPos1;
                        hudYPos += hudYPos1;
                    }

                    if (((AnimationDesignForm)mainForm).mnuShowViewSize.Checked)
                    {
                        SizeF renderTargetXYSize = selectedPresentTarget.GetViewSize();

                        // Each dimension gets its own indented row, followed by a blank row. Here
                        // the conversion is called without the extra true argument used in the
                        // horizontal layout.
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "View Size ");
                        hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, My3DUtil.ConvertFloatValueToUnitString(renderTargetXYSize.Width)); hudYPos += hudYPos1;
                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, My3DUtil.ConvertFloatValueToUnitString(renderTargetXYSize.Height)); hudYPos += hudYPos1;

                        hudYPos += hudYPos1;
                    }

                    if (ShowGridSize)
                    {
                        ReferenceSizeF refSize = selectedPresentTarget.refWorkplaneSize;
                        if (refSize != null)
                        {
                            DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Workplane ");
                            hudYPos += hudYPos1;

                            DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, My3DUtil.ConvertFloatValueToUnitString(refSize.w)); hudYPos += hudYPos1;
                            DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, My3DUtil.ConvertFloatValueToUnitString(refSize.h)); hudYPos += hudYPos1;

                        }
                        else
                        {
                            DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Grid Size "); hudYPos += hudYPos1;
                            // Here GridSizeTextPos takes the indented column and the row below the
                            // "Grid Size" label.
                            string displayString = My3DUtil.ConvertFloatValueToUnitString((float)gridSpaceH, 4); GridSizeTextPos.X = hudXPosition1; GridSizeTextPos.Y = hudYPos; DrawHUDScreenText(spriteFontUsed, GridSizeTextPos.X, GridSizeTextPos.Y, HUDColor, displayString); hudYPos += hudYPos1;
                        }

                    }

                    if (((AnimationDesignForm)mainForm).mnuShowManipulationData.Checked)
                    {
                        // X, Y and Z values are stacked on three indented rows under the label.
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Manipulator"); hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "X " + ((AnimationDesignForm)mainForm).modellingControlBottomBar.AbsXValueString); hudYPos += hudYPos1;
                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Y " + ((AnimationDesignForm)mainForm).modellingControlBottomBar.AbsYValueString); hudYPos += hudYPos1;
                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Z " + ((AnimationDesignForm)mainForm).modellingControlBottomBar.AbsZValueString); hudYPos += hudYPos1;
                    }

                    if (((AnimationDesignForm)mainForm).mnuShowObjectScale.Checked)
                    {
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Obj Scale"); hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "X " + modelDesigner.objectScaleX); hudYPos += hudYPos1;
                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Y " + modelDesigner.objectScaleY); hudYPos += hudYPos1;
                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, "Z " + modelDesigner.objectScaleZ); hudYPos += hudYPos1;
                    }

                    if (((AnimationDesignForm)mainForm).mnuShowManipulatorState.Checked)
                    {
                        // The manipulator string itself serves as the label row, with orientation
                        // and pivot indented beneath it.
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, ((AnimationDesignForm)mainForm).modellingControlBottomBar.ManipulatorString); hudYPos += hudYPos1;

                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, ((AnimationDesignForm)mainForm).modellingControlBottomBar.OrientationString); hudYPos += hudYPos1;
                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, ((AnimationDesignForm)mainForm).modellingControlBottomBar.PivotString); hudYPos += hudYPos1;
                    }

                    if (((AnimationDesignForm)mainForm).mnuShowSteppingState.Checked)
                    {
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Stepping "); hudYPos += hudYPos1;

                        string strStepFlag = ((AnimationDesignForm)mainForm).modellingControlBottomBar.UsingGridIntervalForSteppingString;

                        if (!String.IsNullOrWhiteSpace(strStepFlag))
                        {
                            DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, strStepFlag); hudYPos += hudYPos1;
                        }

                        // Each entry of SteppingStrings is drawn on its own row, and each element
                        // must be a string or the foreach cast throws InvalidCastException.
                        ArrayList strStepList = ((AnimationDesignForm)mainForm).modellingControlBottomBar.SteppingStrings;
                        foreach (string mStr in strStepList)
                        {
                            DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, mStr); hudYPos += hudYPos1;
                        }

                        // Clear empties whatever list the property returned. If that is the bar's
                        // stored list, it stays empty until the bar refills it, so a frame without
                        // a refill shows only the heading and flag.
                        strStepList.Clear();
                    }

                    if (((AnimationDesignForm)mainForm).mnuShowSnappingState.Checked)
                    {
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Snapping "); hudYPos += hudYPos1;

                        if (!String.IsNullOrWhiteSpace(modelDesigner.snappingEnabledString))
                        {
                            DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, modelDesigner.snappingEnabledString); hudYPos += hudYPos1;
                        }

                        // snappingStrings is iterated but, unlike the stepping list, not cleared
                        // afterwards.
                        foreach (string mStr in modelDesigner.snappingStrings)
                        {
                            DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, mStr); hudYPos += hudYPos1;
                        }
                    }

                    if (((AnimationDesignForm)mainForm).mnuShowSubdLevel.Checked)
                    {
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Subd "); hudYPos += hudYPos1;
                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, modelDesigner.SelectedObjectSubdLevel);
                        hudYPos += hudYPos1;
                    }

                    if (((AnimationDesignForm)mainForm).mnuShowIsolateOperationStatus.Checked)
                    {
                        DrawHUDScreenText(spriteFontUsed, dx, hudYPos, HUDColor, "Isolation "); hudYPos += hudYPos1;
                        DrawHUDScreenText(spriteFontUsed, hudXPosition1, hudYPos, HUDColor, modelDesigner.sceneMiscInfo.GetISOString());
                        hudYPos += hudYPos1;
                    }
                }

                // xYZColor is a copy of HUDColor used for the navigation and tool hint lines.
                Color xYZColor = HUDColor;

                // One blank row separates the statistics panel from the hint lines below.
                hudYPos += hudYPos1;
                // A null result means no spline-modify info; an empty string would still take a
                // row.
                string strXY = modelDesigner.GetInSplineModifyModeToolsInfoString();
                if (strXY != null)
                {
                    DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), hudYPos, Color.FromArgb(this.clrKeyStates), strXY); hudYPos += hudYPos1;
                }

                // Tool-cue lines show either view-navigation state while the window is navigating,
                // or the activated tool's info lines otherwise.
                if (((AnimationDesignForm)mainForm).mnuShowActivatedToolCueInfo.Checked)
                {
                    // The test uses the window's own viewNavigateType, while the label text uses
                    // the selected present target's navigate type.
                    if (viewNavigateType != AbstractGraphicWindow.ViewNavigateType.None)
                    {
                        AbstractGraphicWindow.ViewNavigateType presentViewType = selectedPresentTarget.viewNavigateType;

                        if (selectedPresentTarget.Is2DPanZoom)
                            if (presentViewType == ViewNavigateType.Zoom)
                                presentViewType = ViewNavigateType.Zoom;

                        // Enum ToString gives the member name, so a 2D pan/zoom target navigating
                        // with Zoom shows "2D Zoom View".
                        string strviewNavigateType = (selectedPresentTarget.Is2DPanZoom ? "2D " : string.Empty) + presentViewType.ToString() + " View";
                        DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), hudYPos, xYZColor, strviewNavigateType);
                        hudYPos += hudYPos1;
                        // Shift hints are only offered when navigation is not hijacked. Rotate
                        // offers a reset or best-fit hint, and Zoom offers a hint chosen by
                        // whichever shortcut operation is enabled.
                        if (viewNavigationHijacked == false)
                        {
                            if (viewNavigateType == ViewNavigateType.Rotate ||
                                viewNavigateType == ViewNavigateType.Rotate)
                            {
                                if (selectedPresentTarget.Is2DPanZoom)
                                {
                                    DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), hudYPos, xYZColor, "Reset 2D view<>Tap Shift");
                                }
                                else
                                {
                                    DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), hudYPos, xYZColor, "Best fit view<>Tap Shift");
                                }
                            }
                            else if (viewNavigateType == ViewNavigateType.Zoom ||
                                viewNavigateType == ViewNavigateType.Zoom)
                            {
                                // shortCutViewSnapOnRotatingOp is checked first; the
                                // view-type-maintained variant gives the "Snap view direction"
                                // hint only when the first is disabled.
                                if (shortCutViewSnapOnRotatingOp.enabled)
                                {
                                    if (selectedPresentTarget.Is2DPanZoom)
                                        DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), hudYPos, xYZColor, "Reset 2D view angle<>Tap Shift");
                                    else
                                        DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), hudYPos, xYZColor, "Persp/Ortho view<>Tap Shift");
                                }
                                else if (shortCutViewSnapOnRotatingViewTypeMaintainedOp.enabled)
                                    DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), hudYPos, xYZColor, "Snap view direction<>Tap Shift");
                            }

                        }
                    }
                    else
                    {
                        string headerStr;
                        // The hint lines come back as the array and the header through the out
                        // parameter. A blank header is skipped, and a null or empty array draws no
                        // lines.
                        string[] strActiveTools = modelDesigner.GetActivatedToolInfoString(out headerStr);

                        if (!string.IsNullOrWhiteSpace(headerStr))
                        {
                            DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), hudYPos, Color.FromArgb(this.clrKeyStates), headerStr); hudYPos += hudYPos1;
                        }

                        if (strActiveTools != null && strActiveTools.Length > 0)
                        {
                            foreach (string strTool in strActiveTools)
                            {
                                DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), hudYPos, xYZColor, strTool); hudYPos += hudYPos1;
                            }
                            // The Enter hint for numeric input appears only beneath a non-empty
                            // tool hint list, and only while the digit box holds non-blank text.
                            if (txtDigitInputBox != null && !String.IsNullOrWhiteSpace(txtDigitInputBox.Text))
                            {
                                DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), hudYPos, xYZColor, "Apply num input<>Enter");
                                hudYPos += hudYPos1;
                            }
                        }
                    }
                }

                // StrPathSelect is drawn last, after all hint rows, whenever it is non-null, using
                // the key-state color.
                string strPaths = modelDesigner.StrPathSelect;
                if (strPaths != null)
                {
                    DrawHUDScreenText(spriteFontUsed, GetViewportScaledSize(4), hudYPos, Color.FromArgb(this.clrKeyStates), strPaths); hudYPos += hudYPos1;
                }
            }
        }
    }
}
