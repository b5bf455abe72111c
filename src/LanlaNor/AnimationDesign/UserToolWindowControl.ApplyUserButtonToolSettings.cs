/*
 * Rebuilds one tool window of the control from a DataSet that holds rows for several windows, each
 * row keyed by its "Window" column. The window row sets panel text, layout, scrolling and
 * control-box buttons, and it also sets colors and fonts unless those are stored elsewhere. Then
 * the existing groups and child controls are discarded and recreated from the group rows, and
 * button rows are attached to those groups by position. Each button's tool slots and condition
 * tools are found by group name and tool name in the graphic window's executable, modeling and
 * radial-menu tool lists. If anything fails, the partly built groups are dropped, and the layout
 * is recomputed at the end either way.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using LanlaNor;
using System.Xml.Serialization;
using System.IO;
using System.Data;
using DevExpress.XtraBars.Docking;

namespace LanlaNor.AnimationDesign {
	public partial class UserToolWindowControl : UserControl {
		/// <summary>
		/// Loads settings only for the window whose number is windowIndex, and rows for other
		/// windows are skipped in all three tables. A column checked with Columns[...] before use
		/// is optional, so data written without it still loads, and its absence leaves the current
		/// field value unchanged. A column read without a check is required: if it is missing,
		/// holds DBNull in a cast or holds a different boxed type, an exception is thrown and the
		/// outer catch empties the groups and controls. When ColorSettingsMovedToDifferentFile is
		/// true, every color and font column is ignored at window and group level.
		/// </summary>
		public void ApplyUserButtonToolSettings(int windowIndex, DataSet ds, bool ColorSettingsMovedToDifferentFile) {
			DataTable dataTable;
            DataTable groupDataTable;
			// Used twice: first for each group being created, then for the group that each button
			// row points to.
			UserToolWindowControl.ToolGroup group;
			try {
                // Only the window table is tested for absence. If it is missing, the window-level
                // fields keep their values and loading goes straight on to groups and buttons.
                DataTable topLevelSettingTable = ds.Tables["WindowTable"];
                if (topLevelSettingTable != null) {
                    for (int i = 0; i < topLevelSettingTable.Rows.Count; i++) {
                        DataRow windowRow = topLevelSettingTable.Rows[i];

                        // The first row whose Window equals windowIndex is used. The break at the
                        // end of this block stops the scan, so later rows for the same window are
                        // ignored.
                        if ((int)windowRow["Window"] == windowIndex) {

                            if (topLevelSettingTable.Columns["ID"] != null) {
                                // Even when the ID column exists, its value may be DBNull, in
                                // which case Id keeps its current value.
                                if (windowRow["ID"] != DBNull.Value) {
                                    Id = (string)windowRow["ID"];
                                }
                            }

                            
                            // Text has no DBNull check, so a null text in this column makes the
                            // cast throw and ends the whole load through the outer catch.
                            if (topLevelSettingTable.Columns["Text"] != null) {
                                this.dockPanel.Text = (string)windowRow["Text"];
                            }

                            // HorizontalStyle is read with no presence check, so every window
                            // table must carry this column with a non-null value.
                            horizontalStyle = (bool)windowRow["HorizontalStyle"];

                            if (topLevelSettingTable.Columns["Span"] != null) {
                                // Negative stored spans are raised to zero: -3 becomes 0, while 0
                                // and positive values pass through unchanged.
                                span = Math.Max(0, (int)windowRow["Span"]);
                            }
                            if (topLevelSettingTable.Columns["ScrollOn"] != null) {
                                this.dockPanel.ControlContainer.AutoScroll = ((bool)windowRow["ScrollOn"]);
                            }
                            if (topLevelSettingTable.Columns["ScrollPos"] != null) {
                                // The stored value must be a boxed float. A double or int in this
                                // column fails the unboxing cast.
                                scrollPosInternal = (float)windowRow["ScrollPos"];
                            }
                            if (!ColorSettingsMovedToDifferentFile) {
                                // The presence of BackColor stands for the whole block: ForeColor,
                                // FontFamilyName, FontStyle and FontSize are then read without
                                // their own checks. FontStyle and FontSize must not be DBNull.
                                // Colors are stored as ARGB integers and rebuilt with
                                // Color.FromArgb.
                                if (topLevelSettingTable.Columns["BackColor"] != null) {
                                    if (windowRow["BackColor"] != DBNull.Value) {
                                        backColor = new ReferenceColor(Color.FromArgb((int)windowRow["BackColor"]));
                                    }
                                    if (windowRow["ForeColor"] != DBNull.Value) {
                                        foreColor = new ReferenceColor(Color.FromArgb((int)windowRow["ForeColor"]));
                                    }
                                    if (windowRow["FontFamilyName"] != DBNull.Value) {
                                        fontFamilyName = (string)windowRow["FontFamilyName"];
                                    }
                                    fontStyle = (FontStyle)((int)windowRow["FontStyle"]);
                                    fontSize = (float)windowRow["FontSize"];
                                }
                                // The title font follows the same pattern. ForeColorTitle's
                                // presence implies the other title columns, and only the color and
                                // the family name may be DBNull.
                                if (topLevelSettingTable.Columns["ForeColorTitle"] != null) {
                                    if (windowRow["ForeColorTitle"] != DBNull.Value) {
                                        foreColorTitle = new ReferenceColor(Color.FromArgb((int)windowRow["ForeColorTitle"]));
                                    }
                                    if (windowRow["FontFamilyNameTitle"] != DBNull.Value) {
                                        fontFamilyNameTitle = (string)windowRow["FontFamilyNameTitle"];
                                    }
                                    fontStyleTitle = (FontStyle)((int)windowRow["FontStyleTitle"]);
                                    fontSizeTitle = (float)windowRow["FontSizeTitle"];
                                }
                                // The four group background colors are stored together. Any of
                                // them may be DBNull, which keeps the current value of that field.
                                if (topLevelSettingTable.Columns["groupBackColor"] != null) {
                                    if (windowRow["groupBackColor"] != DBNull.Value) {
                                        groupBackColor = new ReferenceColor(Color.FromArgb((int)windowRow["groupBackColor"]));
                                    }
                                    if (windowRow["groupBackColor2"] != DBNull.Value) {
                                        groupBackColor2 = new ReferenceColor(Color.FromArgb((int)windowRow["groupBackColor2"]));
                                    }
                                    if (windowRow["groupBackColorCaption"] != DBNull.Value) {
                                        groupBackColorCaption = new ReferenceColor(Color.FromArgb((int)windowRow["groupBackColorCaption"]));
                                    }
                                    if (windowRow["groupBackColorCaption2"] != DBNull.Value) {
                                        groupBackColorCaption2 = new ReferenceColor(Color.FromArgb((int)windowRow["groupBackColorCaption2"]));
                                    }
                                }
                            }
                            // The presence of controlBoxVisible implies the modeVisibilityEnabled
                            // and elementType columns. The panel buttons are changed only when the
                            // flag is false; a true value leaves the auto-hide, close and maximize
                            // buttons in whatever state they already have.
                            if (topLevelSettingTable.Columns["controlBoxVisible"] != null) {
								controlBoxVisible = (bool)windowRow["controlBoxVisible"];
								modeVisibilityEnabled = (bool)windowRow["modeVisibilityEnabled"];
								elementType = (UserToolWindowControl.ElementType)((int)windowRow["elementType"]);
                                if (!controlBoxVisible) {
                                    this.dockPanel.Options.ShowAutoHideButton = false;
                                    this.dockPanel.Options.ShowCloseButton = false;
                                    this.dockPanel.Options.ShowMaximizeButton = false;
                                }
                            }

                            if (topLevelSettingTable.Columns["autoResizeEnabled"] != null) {
                                autoResizeEnabled = (bool)windowRow["autoResizeEnabled"];
                            }

                            if (topLevelSettingTable.Columns["Enabled"] != null) {
                                // Enabled is applied through the AnimationDesignForm helper rather
                                // than set on the panel directly.
                                AnimationDesignForm.SetDockPanelEnabled(this.dockPanel, (bool)windowRow["Enabled"]);
                            }
							break;
						}
					}
				}
				// Groups and child controls are rebuilt from scratch, so this must run before the
				// group rows are read. The index of each group in toolGroups then follows the
				// order of this window's group rows, and the button lookup below relies on that
				// order.
				toolGroups.Clear();
				this.Controls.Clear();

				// Unlike the window table, GroupTable and ButtonTable are not tested for absence.
				// A missing table throws, and the outer catch clears everything.
				groupDataTable = ds.Tables["GroupTable"];

                if (groupDataTable.Columns["ID"] == null) {
                    ButtonSettingChanged = true; // configuration got upgraded
                }

                // Groups are created in row order, skipping rows for other windows. For example,
                // rows for windows 0, 1 and 0 give window 0 two groups: the first row becomes
                // index 0 and the third row becomes index 1.
                for (int index1 = 0; index1 < groupDataTable.Rows.Count; ++index1) {
					DataRow groupDataRow = groupDataTable.Rows[index1];
					if((int)groupDataRow["Window"] == windowIndex){
						group = this.AddNewGroup(null);
						group.Text = (string)groupDataRow["Text"];
                        if (groupDataTable.Columns["ID"] != null) {
                            if (groupDataRow["ID"] != DBNull.Value) {
                                group.Id = (string)groupDataRow["ID"];
                            }
                        }

						// The column name is matched exactly as written here, so it must stay
						// identical to the name used when the data was saved.
						group.CaptionHidden = (bool)groupDataRow["CapdtionHidden"];
						group.elementType = (UserToolWindowControl.ElementType)((int)groupDataRow["ElementType"]);
						if(groupDataTable.Columns["Visible"] != null){
							// The value is stored as Visible but kept inverted: Visible false sets
							// hiddenAllTime true.
							group.hiddenAllTime = !(bool)groupDataRow["Visible"];
						}
                        // The presence of ElementEnableType also implies the Collapsed column.
                        if (groupDataTable.Columns["ElementEnableType"] != null)
                    {
                        group.elementEnableType = (UserToolWindowControl.ElementType)((int)groupDataRow["ElementEnableType"]);
                        group.Collapsed = (bool)groupDataRow["Collapsed"];
                    }

                        // Group-level colors and fonts follow the same column grouping and DBNull
                        // rules as the window-level block above.
                        if (!ColorSettingsMovedToDifferentFile) {
                            if (groupDataTable.Columns["BackColor"] != null) {
                                if (groupDataRow["BackColor"] != DBNull.Value) {
                                    group.backColor = new ReferenceColor(Color.FromArgb((int)groupDataRow["BackColor"]));
                                }
                                if (groupDataRow["ForeColor"] != DBNull.Value) {
                                    group.foreColor = new ReferenceColor(Color.FromArgb((int)groupDataRow["ForeColor"]));
                                }
                                if (groupDataRow["FontFamilyName"] != DBNull.Value) {
                                    group.fontFamilyName = (string)groupDataRow["FontFamilyName"];
                                }
                                group.fontStyle = (FontStyle)((int)groupDataRow["FontStyle"]);
                                group.fontSize = (float)groupDataRow["FontSize"];
                            }
                            if (groupDataTable.Columns["ForeColorTitle"] != null) {
                                if (groupDataRow["ForeColorTitle"] != DBNull.Value) {
                                    group.foreColorTitle = new ReferenceColor(Color.FromArgb((int)groupDataRow["ForeColorTitle"]));
                                }
                                if (groupDataRow["FontFamilyNameTitle"] != DBNull.Value) {
                                    group.fontFamilyNameTitle = (string)groupDataRow["FontFamilyNameTitle"];
                                }
                                group.fontStyleTitle = (FontStyle)((int)groupDataRow["FontStyleTitle"]);
                                group.fontSizeTitle = (float)groupDataRow["FontSizeTitle"];
                            }
                            if (groupDataTable.Columns["groupBackColor"] != null) {
                                if (groupDataRow["groupBackColor"] != DBNull.Value) {
                                    group.groupBackColor = new ReferenceColor(Color.FromArgb((int)groupDataRow["groupBackColor"]));
                                }
                                if (groupDataRow["groupBackColor2"] != DBNull.Value) {
                                    group.groupBackColor2 = new ReferenceColor(Color.FromArgb((int)groupDataRow["groupBackColor2"]));
                                }
                                if (groupDataRow["groupBackColorCaption"] != DBNull.Value) {
                                    group.groupBackColorCaption = new ReferenceColor(Color.FromArgb((int)groupDataRow["groupBackColorCaption"]));
                                }
                                if (groupDataRow["groupBackColorCaption2"] != DBNull.Value) {
                                    group.groupBackColorCaption2 = new ReferenceColor(Color.FromArgb((int)groupDataRow["groupBackColorCaption2"]));
                                }
                            }
                        }
                    }
				}


				// Buttons are read only after every group of this window exists, because each
				// button row refers to its group by position.
				dataTable = ds.Tables["ButtonTable"];
				for (int index1 = 0; index1 < dataTable.Rows.Count; ++index1) {
					DataRow buttonDataRow = dataTable.Rows[index1];
					if((int)buttonDataRow["Window"] == windowIndex){
						// Group is a position in toolGroups as rebuilt above, not a group ID, and
						// a value outside the range throws and ends the load. In the example
						// above, Group 1 selects the group made from the third group row.
						group = (UserToolWindowControl.ToolGroup)(toolGroups[((int)buttonDataRow["Group"])]);
						UserToolWindowControl.ToolButton toolBtn = this.AddNewToolButton(group, false);
						// Text and Url are trimmed, and DBNull becomes an empty string.
						toolBtn.Text = (buttonDataRow["Text"] != DBNull.Value) ? ((string)buttonDataRow["Text"]).Trim() : String.Empty;
                        if (dataTable.Columns["Url"] != null) {
                            toolBtn.Url = (buttonDataRow["Url"] != DBNull.Value) ? ((string)buttonDataRow["Url"]).Trim() : String.Empty;
                        }

						// ID is required and must not be DBNull.
						toolBtn.strID = (string)buttonDataRow["ID"];

						Size buttonSize = new Size((int)buttonDataRow["Width"], (int)buttonDataRow["Height"]);
						// Width and height are each limited to the range MinButtonSize to
						// MaxButtonImageSize. A side below the minimum is raised to it, a side
						// above the maximum is cut to it, and values inside the range pass
						// unchanged.
						buttonSize = new Size(Math.Min(UserToolButtonCustomizeForm.MaxButtonImageSize, Math.Max(UserToolButtonCustomizeForm.MinButtonSize, buttonSize.Width)),
							Math.Min(UserToolButtonCustomizeForm.MaxButtonImageSize, Math.Max(UserToolButtonCustomizeForm.MinButtonSize, buttonSize.Height)));
						toolBtn.Size = buttonSize;

                        if (dataTable.Columns["ShowText"] != null) {
                            // The presence of ShowText implies the ShowImage column.
                            toolBtn.showText = (bool)buttonDataRow["ShowText"];
                            toolBtn.showImage = (bool)buttonDataRow["ShowImage"];
                        }

                        if (dataTable.Columns["Visible"] != null) 
                            toolBtn.visible2 = (bool)buttonDataRow["Visible"];

                        if (dataTable.Columns["ToolTipEnabled"] != null)
                            toolBtn.ToolTipEnabled = (bool)buttonDataRow["ToolTipEnabled"];

                        if (dataTable.Columns["checkedStateSourceIndex"] != null)
                            toolBtn.checkedStateSourceIndex = (int)(buttonDataRow["checkedStateSourceIndex"]);

                        if (dataTable.Columns["ImageLocation"] != null)
                            toolBtn.ImageLocation = (int)buttonDataRow["ImageLocation"];

                        if (dataTable.Columns["tooltipAsText"] != null)
                            toolBtn.tooltipAsText = (bool)buttonDataRow["tooltipAsText"];

                        if (dataTable.Columns["checkStateInversed"] != null)
                            toolBtn.checkStateInversed = (bool)buttonDataRow["checkStateInversed"];

                        if (dataTable.Columns["isUrlButton"] != null)
                            toolBtn.isUrlButton = (bool)buttonDataRow["isUrlButton"];

                        if (dataTable.Columns["isUrlButton2"] != null)
                            toolBtn.isUrlButton2 = (bool)buttonDataRow["isUrlButton2"];

                        if (dataTable.Columns["isUrlButton3"] != null)
                            toolBtn.isUrlButton3 = (bool)buttonDataRow["isUrlButton3"];
                        if (dataTable.Columns["isDisplayBtn"] != null) {
                            // Only buttons flagged as display buttons are added to
                            // activeToolDisplayButtons.
                            toolBtn.isDisplayBtn = (bool)buttonDataRow["isDisplayBtn"];
                            if (toolBtn.isDisplayBtn) {
                                activeToolDisplayButtons.Add(toolBtn);
                            }
                        }
                        if (dataTable.Columns["isViewNavigationBtn"] != null)
                            toolBtn.isViewNavigationBtn = (bool)buttonDataRow["isViewNavigationBtn"];
                        if (dataTable.Columns["isStreamLineToolStickyBtn"] != null)
                            toolBtn.isStreamLineToolStickyBtn = (bool)buttonDataRow["isStreamLineToolStickyBtn"];
                        if (dataTable.Columns["isStreamLineToolStickyBtn0"] != null) {
                            // Column 0 stands for all five sticky flags, so columns 1 to 4 are
                            // read unchecked. streamLineStickyBtns must have at least five
                            // entries.
                            toolBtn.streamLineStickyBtns[0] = (bool)buttonDataRow["isStreamLineToolStickyBtn0"];
                            toolBtn.streamLineStickyBtns[1] = (bool)buttonDataRow["isStreamLineToolStickyBtn1"];
                            toolBtn.streamLineStickyBtns[2] = (bool)buttonDataRow["isStreamLineToolStickyBtn2"];
                            toolBtn.streamLineStickyBtns[3] = (bool)buttonDataRow["isStreamLineToolStickyBtn3"];
                            toolBtn.streamLineStickyBtns[4] = (bool)buttonDataRow["isStreamLineToolStickyBtn4"];
                        }
                        

						// Each image is decoded in its own try, so a corrupt image is skipped
						// without losing the rest of the button or the window.
						try {
							if (buttonDataRow["Image"] != DBNull.Value) {
								// Stored image data marks the settings as changed even when the
								// image is not decoded now.
								ButtonSettingChanged = true;
                                if (this.dockPanel != null) {
                                    // Decoding is skipped when disposeImageOnHidden is set and the
                                    // panel is auto-hidden. imageSet is still set to true in that
                                    // case, although no image is loaded.
                                    if (!disposeImageOnHidden || (dockPanel.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)) {
                                        // The stream is left open because Image.FromStream
                                        // requires its stream to stay open for the lifetime of the
                                        // Image.
                                        MemoryStream sr = new MemoryStream((byte[])(buttonDataRow["Image"]));
                                        sr.Position = 0;
                                        Image tImage = Image.FromStream(sr);
                                        if (tImage != null) {
                                            toolBtn.image = tImage;
                                        }
                                    }
                                }
								// This line runs only if decoding did not throw, so a failed
								// decode leaves imageSet unchanged.
								toolBtn.imageSet = true;
							}
						}catch (Exception ex) {
                            if (AbstractGraphicWindow.DebugingStatic) { MessageBox.Show(ex.ToString()); }
                        }
						try {
							// Unlike Image, the ImageChecked and ImageHover columns are optional
							// and tested with Contains. A missing Image column throws inside its
							// own try and only skips that image.
							if (dataTable.Columns.Contains("ImageChecked") 
								&& buttonDataRow["ImageChecked"] != DBNull.Value
							) {
								ButtonSettingChanged = true;
							    if (this.dockPanel != null) {
                                    if (!disposeImageOnHidden || (dockPanel.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)) {
                                        MemoryStream sr = new MemoryStream((byte[])(buttonDataRow["ImageChecked"]));
                                        sr.Position = 0;
                                        Image tImage = Image.FromStream(sr);
                                        if (tImage != null) {
                                            toolBtn.imageChecked = tImage;
                                        }
                                    }
                                }
								toolBtn.imageCheckedSet = true;
							}
						}catch (Exception ex) {
                            if (AbstractGraphicWindow.DebugingStatic) { MessageBox.Show(ex.ToString()); }
                        }
						try {
							// The hover image follows the same rules as the checked image:
							// optional column, conditional decoding, and the flag is set only when
							// nothing throws.
							if (dataTable.Columns.Contains("ImageHover")
								&& buttonDataRow["ImageHover"] != DBNull.Value
							) {
								ButtonSettingChanged = true;
							    if (this.dockPanel != null) {
                                    if (!disposeImageOnHidden || (dockPanel.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)) {
                                        MemoryStream sr = new MemoryStream((byte[])(buttonDataRow["ImageHover"]));
                                        sr.Position = 0;
                                        Image tImage = Image.FromStream(sr);
                                        if (tImage != null) {
                                            toolBtn.imageHover = tImage;
                                        }
                                    }
                                }
								toolBtn.imageHoverSet = true;
							}
						}catch (Exception ex) {
                            if (AbstractGraphicWindow.DebugingStatic) { MessageBox.Show(ex.ToString()); }
                        }
                        ArrayList arExecutableToolsCopy;
                        arExecutableToolsCopy = new ArrayList();
                        // All the tool lists a button may refer to are gathered into one list of
                        // lists. Their order sets priority: a name pair found in the executable
                        // tools wins over the same pair in the modeling tools or the radial menu
                        // tools.
                        foreach (ArrayList arTmp in  graphicWindow.ArExecutableTools) {
							arExecutableToolsCopy.Add(arTmp);
						}
                        foreach (ArrayList arTmp in graphicWindow.ArExecutableModelingTools) {
                            arExecutableToolsCopy.Add(arTmp);
                        }
                        // RadialMenuTools is added as one entry, so it is searched as one more
                        // inner list after the others.
                        arExecutableToolsCopy.Add(graphicWindow.RadialMenuTools);
						// The arrays take their length from UserTools, while indices 0 through 17
						// are filled explicitly. UserTools must therefore have at least 18 slots,
						// and any slots past 17 stay null and resolve to no tool.
						string[] groupNames = new string[toolBtn.UserTools.Length];
						string[] toolNames = new string[toolBtn.UserTools.Length];
						groupNames[0] = (buttonDataRow["ToolGroupName0"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName0"]) : null;
						groupNames[1] = (buttonDataRow["ToolGroupName1"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName1"]) : null;
						groupNames[2] = (buttonDataRow["ToolGroupName2"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName2"]) : null;
						groupNames[3] = (buttonDataRow["ToolGroupName3"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName3"]) : null;
						groupNames[4] = (buttonDataRow["ToolGroupName4"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName4"]) : null;
						groupNames[5] = (buttonDataRow["ToolGroupName5"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName5"]) : null;
						groupNames[6] = (buttonDataRow["ToolGroupName6"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName6"]) : null;
						groupNames[7] = (buttonDataRow["ToolGroupName7"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName7"]) : null;
						groupNames[8] = (buttonDataRow["ToolGroupName8"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName8"]) : null;
						groupNames[9] = (buttonDataRow["ToolGroupName9"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName9"]) : null;
						groupNames[10] = (buttonDataRow["ToolGroupName10"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName10"]) : null;
						groupNames[11] = (buttonDataRow["ToolGroupName11"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName11"]) : null;
						groupNames[12] = (buttonDataRow["ToolGroupName12"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName12"]) : null;
						groupNames[13] = (buttonDataRow["ToolGroupName13"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName13"]) : null;
						groupNames[14] = (buttonDataRow["ToolGroupName14"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName14"]) : null;
						groupNames[15] = (buttonDataRow["ToolGroupName15"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName15"]) : null;
						groupNames[16] = (buttonDataRow["ToolGroupName16"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName16"]) : null;
						groupNames[17] = (buttonDataRow["ToolGroupName17"] != DBNull.Value) ? ((string)buttonDataRow["ToolGroupName17"]) : null;
						toolNames[0] = (buttonDataRow["ToolName0"] != DBNull.Value) ? ((string)buttonDataRow["ToolName0"]) : null;
						toolNames[1] = (buttonDataRow["ToolName1"] != DBNull.Value) ? ((string)buttonDataRow["ToolName1"]) : null;
						toolNames[2] = (buttonDataRow["ToolName2"] != DBNull.Value) ? ((string)buttonDataRow["ToolName2"]) : null;
						toolNames[3] = (buttonDataRow["ToolName3"] != DBNull.Value) ? ((string)buttonDataRow["ToolName3"]) : null;
						toolNames[4] = (buttonDataRow["ToolName4"] != DBNull.Value) ? ((string)buttonDataRow["ToolName4"]) : null;
						toolNames[5] = (buttonDataRow["ToolName5"] != DBNull.Value) ? ((string)buttonDataRow["ToolName5"]) : null;
						toolNames[6] = (buttonDataRow["ToolName6"] != DBNull.Value) ? ((string)buttonDataRow["ToolName6"]) : null;
						toolNames[7] = (buttonDataRow["ToolName7"] != DBNull.Value) ? ((string)buttonDataRow["ToolName7"]) : null;
						toolNames[8] = (buttonDataRow["ToolName8"] != DBNull.Value) ? ((string)buttonDataRow["ToolName8"]) : null;
						toolNames[9] = (buttonDataRow["ToolName9"] != DBNull.Value) ? ((string)buttonDataRow["ToolName9"]) : null;
						toolNames[10] = (buttonDataRow["ToolName10"] != DBNull.Value) ? ((string)buttonDataRow["ToolName10"]) : null;
						toolNames[11] = (buttonDataRow["ToolName11"] != DBNull.Value) ? ((string)buttonDataRow["ToolName11"]) : null;
						toolNames[12] = (buttonDataRow["ToolName12"] != DBNull.Value) ? ((string)buttonDataRow["ToolName12"]) : null;
						toolNames[13] = (buttonDataRow["ToolName13"] != DBNull.Value) ? ((string)buttonDataRow["ToolName13"]) : null;
						toolNames[14] = (buttonDataRow["ToolName14"] != DBNull.Value) ? ((string)buttonDataRow["ToolName14"]) : null;
						toolNames[15] = (buttonDataRow["ToolName15"] != DBNull.Value) ? ((string)buttonDataRow["ToolName15"]) : null;
						toolNames[16] = (buttonDataRow["ToolName16"] != DBNull.Value) ? ((string)buttonDataRow["ToolName16"]) : null;
						toolNames[17] = (buttonDataRow["ToolName17"] != DBNull.Value) ? ((string)buttonDataRow["ToolName17"]) : null;
						ShortCutOperation[] userToolsCopy = new ShortCutOperation[toolBtn.UserTools.Length];
						// Each slot is resolved by its group name and tool ID name. A slot with
						// either name null or empty, or with no matching operation, stays null.
						// The inner break stops at the first match, and the outer check then stops
						// the search across the remaining lists.
						for (int index2 = 0; index2 < userToolsCopy.Length; index2++) {
							if(toolNames[index2] != null && toolNames[index2] != String.Empty 
								&& groupNames[index2] != null && groupNames[index2] != String.Empty) {

								foreach(ArrayList ar in arExecutableToolsCopy){
									foreach(ShortCutOperation op in ar){
										if(op.groupName == groupNames[index2] && op.GetToolIDName() == toolNames[index2]){
											userToolsCopy[index2] = op;
											break;
										}
									}
									if(userToolsCopy[index2] != null) break;
								}
							}
						}
						// The resolved array replaces UserTools as a whole rather than slot by
						// slot.
						toolBtn.UserTools = userToolsCopy;
						toolBtn.ToolTip = (buttonDataRow["ToolTip"] != DBNull.Value) ? ((string)buttonDataRow["ToolTip"]).Trim() : String.Empty;

                        // The name arrays are reused for the two condition tools, which works only
                        // because UserTools was already built from them. The presence of
                        // CondToolGroupName1 implies the other condition name columns and IfNot1,
                        // IfNot2 and And.
                        if (dataTable.Columns["CondToolGroupName1"] != null) {
                            groupNames[0] = (buttonDataRow["CondToolGroupName1"] != DBNull.Value) ? ((string)buttonDataRow["CondToolGroupName1"]) : null;
                            toolNames[0] = (buttonDataRow["CondToolName1"] != DBNull.Value) ? ((string)buttonDataRow["CondToolName1"]) : null;
                            groupNames[1] = (buttonDataRow["CondToolGroupName2"] != DBNull.Value) ? ((string)buttonDataRow["CondToolGroupName2"]) : null;
                            toolNames[1] = (buttonDataRow["CondToolName2"] != DBNull.Value) ? ((string)buttonDataRow["CondToolName2"]) : null;
                            toolBtn.ifNot1 = (bool)buttonDataRow["IfNot1"];
                            toolBtn.ifNot2 = (bool)buttonDataRow["IfNot2"];
                            toolBtn.and = (bool)buttonDataRow["And"];
                            // Condition tools use the same first-match search as the tool slots. A
                            // missing or unmatched name leaves the condition unset.
                            if (groupNames[0] != null && groupNames[0] != String.Empty
                                && toolNames[0] != null && toolNames[0] != String.Empty
                            ) {

                                foreach (ArrayList ar in arExecutableToolsCopy) {
                                    foreach (ShortCutOperation op in ar) {
                                        if (op.groupName == groupNames[0] && op.GetToolIDName() == toolNames[0]) {
                                            toolBtn.conditionOp1 = op;
                                            break;
                                        }
                                    }
                                    if (toolBtn.conditionOp1 != null) break;
                                }
                            }
                            if (groupNames[1] != null && groupNames[1] != String.Empty
                                && toolNames[1] != null && toolNames[1] != String.Empty
                            ) {
                                foreach (ArrayList ar in arExecutableToolsCopy) {
                                    foreach (ShortCutOperation op in ar) {
                                        if (op.groupName == groupNames[1] && op.GetToolIDName() == toolNames[1]) {
                                            toolBtn.conditionOp2 = op;
                                            break;
                                        }
                                    }
                                    if (toolBtn.conditionOp2 != null) break;
                                }
                            }
                        }

                        // The LMB column stands for all five mouse-button flags.
                        if (dataTable.Columns["convertRadialMenuToContextMenu_LMB"] != null) {
                            toolBtn.convertRadialMenuToContextMenu_LMB = (bool)buttonDataRow["convertRadialMenuToContextMenu_LMB"];
                            toolBtn.convertRadialMenuToContextMenu_MMB = (bool)buttonDataRow["convertRadialMenuToContextMenu_MMB"];
                            toolBtn.convertRadialMenuToContextMenu_RMB = (bool)buttonDataRow["convertRadialMenuToContextMenu_RMB"];
                            toolBtn.convertRadialMenuToContextMenu_X1 = (bool)buttonDataRow["convertRadialMenuToContextMenu_X1"];
                            toolBtn.convertRadialMenuToContextMenu_X2 = (bool)buttonDataRow["convertRadialMenuToContextMenu_X2"];
                        }

						// These calls come after every field is set, so the shown text and check
						// state reflect the loaded values.
						toolBtn.UpdateTextSetting();
						toolBtn.SetCheckStatePresenting();
					}
				}
			}catch (Exception ex) {
                // Any exception anywhere in the load ends it here. Groups and controls are cleared
                // so that no partial set of buttons remains, but window-level fields already
                // assigned keep their new values. The message box appears only when the static
                // debug flag is set.
                if (AbstractGraphicWindow.DebugingStatic) { MessageBox.Show(ex.ToString()); }
				toolGroups.Clear();
				this.Controls.Clear();

			}
			// Runs after both success and failure, so the layout is recomputed for either the
			// rebuilt control or the emptied one.
			this.RelocateControls();
		}
        /// <summary>
        /// Walks every button of every group and lets each release its images. The groups and
        /// buttons themselves stay in place.
        /// </summary>
        public void ClearButtonImages(){
			foreach(ToolGroup group in this.toolGroups){
				foreach(ToolButton toolBtn in group.toolBtns){
					toolBtn.ClearImage();
				}
			}
		}
	}
}
